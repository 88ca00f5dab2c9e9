using UnityEngine;
using UnityEngine.SceneManagement;

//this is for instantiating the main player's ships
public class Player : MonoBehaviour
{
    public float moveSpeed = 200;
    public Rigidbody2D player;

    //player Stat variables (done in ownership with GameManager [affectintg projectile spawn point for rate of fire]...
    private GameObject _gameManager;

    // Start is called before the first frame update
    void Start()
    {
        player = GetComponent<Rigidbody2D>();

        //reference game's object manager item
        _gameManager = GameObject.FindGameObjectWithTag("Manager");
    }

    //go ahead and move according to player's input, with a little bit of velocity added
    private void FixedUpdate()
    {
        MovePlayer();
    }

    public void MovePlayer()
    {
        // Velocity is set directly from the input axes each physics step, so the ship stops as
        // soon as input stops.
        player.velocity = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) * moveSpeed;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        //take damage if player collides with enemy
        if (col.gameObject.tag == "Enemy" || col.gameObject.tag == "Boss")
        {
            float mult = 1;
            // Only enemy projectiles carry a damage multiplier; a ship collision uses 1.
            if (col.collider.gameObject.GetComponent<EnemyProjectile>())
            {
                mult = col.collider.gameObject.GetComponent<EnemyProjectile>().multiplier;
            }
            _gameManager.GetComponent<GameManager>().shipHit(mult);
        }

        //increment score if player collides with invaders' spacing debris and destroy space debri
        if (col.gameObject.tag == "Collectible")
        {
            // Score and count go to the manager before the pickup is destroyed.
            _gameManager.GetComponent<GameManager>().gotCollectible(col.gameObject.GetComponent<Collectible>().multiplier);
            Destroy(col.gameObject);
        }
    }
}

/*** Enemy Shooting Behavior ***/
[System.Serializable]
public class Shooting
{
    [Tooltip("probability with which the ship of this wave will make a shot")]
    [Range(0, 100)]
    public int shotChance;
    [Tooltip("min and max time from the beginning of the path when the enemy can make a shot")]
    public float shotTimeMin, shotTimeMax;
}
