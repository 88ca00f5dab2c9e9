using UnityEngine;

public class Collectible : MonoBehaviour
{
    //how many pickups this collectible counts for
    public int multiplier = 1;
}
