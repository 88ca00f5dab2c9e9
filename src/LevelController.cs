/*
 * Schedules enemy waves for a level: at Start each configured wave gets its own coroutine that
 * waits the wave's delay and then instantiates its prefab, so waves run independently and can
 * overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemyWaves
{
    [Tooltip("time for wave generation from the moment the game started")]
    public float timeToStart;
    [Tooltip("Enemy wave's prefab")]
    public GameObject wave;
}

public class LevelController : MonoBehaviour
{
    public EnemyWaves[] enemyWaves;
    private Camera mainCamera;

    // Start is called before the first frame update
    void Start()
    {
        //mainCamera object
        mainCamera = Camera.main;

        for (int i = 0; i < enemyWaves.Length; i++)
        {
            StartCoroutine(CreateEnemyWave(enemyWaves[i].timeToStart, enemyWaves[i].wave));

        }

    }

    IEnumerator CreateEnemyWave(float delay, GameObject Wave)
    {
        // A zero delay skips the wait, so that wave appears in the Start frame itself.
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }

        Instantiate(Wave);
    }
}
