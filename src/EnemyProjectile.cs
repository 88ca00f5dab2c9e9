using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
    //damage multiplier applied when this projectile hits the player's ship
    public float multiplier = 1;
}
