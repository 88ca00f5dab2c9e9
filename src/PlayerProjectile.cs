using UnityEngine;

public class PlayerProjectile : MonoBehaviour
{
	public float moveSpeed = 100;
    public Rigidbody2D projectile;
    public GameObject shipExplosion;
    private GameObject _gameManager;
    // Start is called before the first frame update
    void Start()
    {
        projectile = GetComponent<Rigidbody2D>();
        _gameManager = GameObject.FindGameObjectWithTag("Manager");
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is reapplied every frame, so the shot keeps a constant upward speed.
        projectile.velocity = new Vector2(0, 1) * moveSpeed;
    }

    //destroy current object when it collides with anything
    private void OnCollisionEnter2D(Collision2D col)
    {
        // Any collision removes the projectile, whatever it hits.
        Destroy(this.gameObject);
    }
}
