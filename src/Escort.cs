using UnityEngine;

//the ship the player protects in escort missions
public class Escort : MonoBehaviour
{
    public float health = 100;
    private GameObject _gameManager;

    // Start is called before the first frame update
    void Start()
    {
        // The escort persists between levels; IntroBehavior removes it before a new mission.
        DontDestroyOnLoad(this);
        _gameManager = GameObject.FindGameObjectWithTag("Manager");
    }

    //called by GameManager when a new level begins
    public void resetHealth()
    {
        health = 100;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        //take damage if the escort collides with an enemy; only the hit that empties it ends the game
        if ((col.gameObject.tag == "Enemy" || col.gameObject.tag == "Boss") && health > 0)
        {
            float mult = 1;
            if (col.collider.gameObject.GetComponent<EnemyProjectile>())
            {
                mult = col.collider.gameObject.GetComponent<EnemyProjectile>().multiplier;
            }
            health -= 10 * mult;
            if (health <= 0)
            {
                _gameManager.GetComponent<GameManager>().escortDestroyed(transform);
            }
        }
    }
}
