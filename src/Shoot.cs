/*
 * Fires the player's projectile while Space is held, gated by a counter that rises by rateOfFire
 * per second. GameManager sets rateOfFire from the ship's attack stat and halts the counter
 * through stopFiring.
 */
using UnityEngine;

public class Shoot : MonoBehaviour
{
    public Transform projectileSpawn;
    public GameObject projectile;
    public float nextFire = 1;
    public float currentTime;
    public float rateOfFire;

    //new vars for audio
    private AudioSource source;
    public AudioClip fireSound;

    private GameObject _gameManager;


    // Start is called before the first frame update
    void Start()
    {
        projectileSpawn = gameObject.transform;
        source = GetComponent<AudioSource>();
        _gameManager = GameObject.FindGameObjectWithTag("Manager");
    }

    // Update is called once per frame
    void Update()
    {
        shoot();
    }
    
    public void shoot()
    {
        if(!_gameManager.GetComponent<GameManager>().stopFiring)
        {
            // With nextFire 1 and rateOfFire 3, currentTime reaches 1 after about a third of a
            // second, so shots come roughly three times a second.
            currentTime += Time.deltaTime*rateOfFire;
           
            if (Input.GetKey(KeyCode.Space) && currentTime >= nextFire)
            {
                nextFire = nextFire + currentTime;

                GameObject.Find("_GameManager").GetComponent<GameManager>().PlaySound("playerFire");

                Instantiate(projectile, projectileSpawn.position, Quaternion.identity);
                nextFire = nextFire - currentTime;
                currentTime = 0;
            }
        }

    }
}
