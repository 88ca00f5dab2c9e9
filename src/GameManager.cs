using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// currentLevel is 1-based: nextLevel indexes enemyCount[l - 1], and several formulas multiply
    /// by it, so a value of 0 zeroes those scores.
    /// </summary>
    public int currentLevel, currentMission, score;
    public int gameMode = 1;    //1 = classic, 2 = collect, 3 Asteroids, 4 Take Down In Flames, 5 Escort / Protect
    public int L1EnemyCount = 5, L2EnemyCount = 6, L3EnemyCount = 7, L4EnemyCount = 8, L5EnemyCount = 9, enemiesRemaining = 5;  //this is used for Classic and escort missions
    /// <summary>
    /// One entry per level, filled from the L1..L5 fields in Start; nextLevel reads it only while l
    /// is at most _maxScenes, so _maxScenes above 5 would index past the end.
    /// </summary>
    private int[] enemyCount = new int[5];
    public int curCollected, goalCollected; //this is used for the collect mission to track collectable pick ups
    public GameObject collectible;
    public int _maxScenes = 5;
    private int shipAttack = 1, shipDefense = 1, shipSpeed = 1;
    [SerializeField] private int shipAttackDefault = 3, shipDefenseDefault = 3, shipSpeedDefault = 3;
    [SerializeField] private string pilotNameDefault = "A. Terenkati";

    public Canvas ui;
    public TextMeshProUGUI levelText, scoreText, collectibleText, pilotName;
    public UnityEngine.UI.Image pilotImage;
    public GameObject timer;

    //player stuff
    public GameObject player, projectileSpawn;
    private Transform _playerPosition;
    private GameObject _gameGlobal;
    private Sprite playerShip;
    private AudioSource audioSrc;
    public AudioClip playerFire, playerHit, enemyFire, shipDestroyed;
    [SerializeField] private Sprite playerShipDefault;
    [SerializeField] private Sprite pilotImageDefault;

    //bgm
    public AudioClip bgm;

    //escort specific variables
    public GameObject escortShip;
    public GameObject[] spawnPoints, spawnObjects;

    //setup variables for asteroids game mode
    private float currentTime = 0f;
    /// <summary>
    /// Seconds until the next spawn; compared against currentTime, which is reset to 0 after each
    /// spawn.
    /// </summary>
    private int nextSpawn = 5;
    /// <summary>
    /// Guards nextLevel from being started more than once per level, since Update and
    /// gotCollectible can both reach the end condition on many frames.
    /// </summary>
    private bool nextLevelStarted = false;

    public string[] FireworkTypes;

    public bool stopFiring = false;

    //Quote field object
    [SerializeField] private GameObject quoteField;

    // Start is called before the first frame update
    void Start()
    {
        //this sets the parameters of the pefabbed player ship based on the character the user chose
        audioSrc = GetComponent<AudioSource>();
        _playerPosition = player.GetComponent<Transform>();
        scoreText.text = score.ToString();
        pilotName.text = "A. Tarenkati";

        // The manager, UI and player survive scene loads so score and ship setup carry across
        // levels; the menu and game-over paths destroy them by name.
        DontDestroyOnLoad(this);
        DontDestroyOnLoad(ui);
        DontDestroyOnLoad(player);

        //seek out game global object to setup ship parameters
        _gameGlobal = GameObject.Find("_GameGlobal");
        setupPlayer();

        //enemy count array
        enemyCount[0] = L1EnemyCount;
        enemyCount[1] = L2EnemyCount;
        enemyCount[2] = L3EnemyCount;
        enemyCount[3] = L4EnemyCount;
        enemyCount[4] = L5EnemyCount;
        // A zero first-level count keeps the serialized enemiesRemaining instead, since classic
        // mode would otherwise finish on the first kill check at 0.
        if (enemyCount[0] != 0)
        {
            enemiesRemaining = enemyCount[0];
        }
        //populates the goal collected information sprite to display in top right of UI
        if (gameMode == 2 || gameMode == 3 || gameMode == 4)
        {
            updateCollected();
        }
        //if it's escort mode, update score to the current score instead of 0
        if (gameMode == 5 && _gameGlobal)
        {
            // Escort mode starts from the score stored on the global object rather than 0.
            score = _gameGlobal.GetComponent<GameGlobal>().score;
            updateScore();
        }

        //set scene's music
        if (_gameGlobal)
        {
            _gameGlobal.GetComponent<GameGlobal>().changeBGM(bgm);
        }
    }

    // Update is called once per frame
    void Update()
    {

        //increment the current time each update frame for some of the functions
        currentTime += Time.deltaTime;

        //when the timer runs out, advance the level
        if (gameMode == 4 && currentLevel != 5)
        {
            // When the timer has run out and firing is still allowed, the timer is reloaded for
            // this level, e.g. level 2 gives 25 + 2 * 5 = 35 seconds.
            if (!stopFiring && timer.GetComponent<Timer>().timer <= 0)
            {
                timer.GetComponent<Timer>().countdownTime = 25f + (currentLevel * 5);
                timer.GetComponent<Timer>().timer = timer.GetComponent<Timer>().countdownTime;
            }
            else if(timer.GetComponent<Timer>().timer >0)
            {
                //if a certain amount of time has elapsed
                if (currentTime >= nextSpawn)
                {
                    //select a random spawn position
                    int randSpawn = Random.Range(0, spawnPoints.Length);
                    //select a random spawn object
                    int randObject = Random.Range(0, spawnObjects.Length);
                    //spawn the object
                    if (currentLevel != 5)
                    {
                        // The countdown only starts running once the first object has spawned.
                        timer.GetComponent<Timer>().canCount = true;
                    }
                    Instantiate(spawnObjects[randObject], spawnPoints[randSpawn].transform.position, Quaternion.identity);

                    // gameMode is always 4 inside this branch, so the 1 to 3 second interval is
                    // the one used here.
                    if (gameMode == 3)
                    {
                        nextSpawn = Random.Range(3, 9);
                    }
                    else
                    {
                        nextSpawn = Random.Range(1, 4);
                    }

                    currentTime = 0;
                }
            }
            else
            {
                // stopFiring is set before the level change, and clones are destroyed so no debris
                // carries into the wait before the next scene.
                if (!nextLevelStarted)
                {

                    stopFiring = true;
                    StartCoroutine(nextLevel(currentLevel + 1, currentMission));
                    destroyClones();
                    nextLevelStarted = true;
                }
            }

        }
        else if (gameMode == 4 && currentLevel == 5)
        {
            // On level 5 the countdown is cleared and firing stays on, so this mode's level 5 ends
            // through collecting, not the timer.
            timer.GetComponent<Timer>().countdownTime = 0;
            stopFiring = false;
        }
        //spawn objects at intervals in the asteroids game mode
        if (gameMode == 3 && spawnPoints.Length != 0)
        {
            //if a certain amount of time has elapsed
            if (currentTime >= nextSpawn)
            {
                //select a random spawn position
                int randSpawn = Random.Range(0, spawnPoints.Length);
                //select a random spawn object
                int randObject = Random.Range(0, spawnObjects.Length);



                //spawn the object
                Instantiate(spawnObjects[randObject], spawnPoints[randSpawn].transform.position, Quaternion.identity);

                if (gameMode == 3)
                {
                    nextSpawn = Random.Range(3, 9);
                }
                else
                {
                    nextSpawn = Random.Range(1, 4);
                }

                currentTime = 0;
            }
        }
    }

    /*** Sets the player ship's parameters based on the values set in the CharacterSelect screen: the player ship sprite, the character face, the pilot's name, and the ship's statistics for Attack, Defense, and Speed ***/
    public void setupPlayer()
    {
        // Falls back to the serialized defaults when no global object exists or no ship was
        // chosen, e.g. when a level scene is started directly.
        if (!_gameGlobal || _gameGlobal.GetComponent<GameGlobal>().selectedShip == null)
        {
            shipAttack = shipAttackDefault;
            shipDefense = shipDefenseDefault;
            shipSpeed = shipSpeedDefault;
            pilotName.text = pilotNameDefault;
            playerShip = playerShipDefault;
            pilotImage.sprite = pilotImageDefault;
        }
        else
        {
            shipAttack = _gameGlobal.GetComponent<GameGlobal>().shipAttack;
            shipDefense = _gameGlobal.GetComponent<GameGlobal>().shipDefense;
            shipSpeed = _gameGlobal.GetComponent<GameGlobal>().shipSpeed;
            pilotName.text = _gameGlobal.GetComponent<GameGlobal>().characterName;
            playerShip = _gameGlobal.GetComponent<GameGlobal>().selectedShip;
            pilotImage.sprite = _gameGlobal.GetComponent<GameGlobal>().characterFace;
        }

        //set ship speed and sprite
        player.GetComponent<Player>().moveSpeed = 60 * shipSpeed;
        player.GetComponent<SpriteRenderer>().sprite = playerShip;
        //set shipt attack (really designed for rate of fire)
        projectileSpawn.GetComponent<Shoot>().rateOfFire = shipAttack;
    }

    /*** this function determines what happens when player's ship collides with an enemy or projectile ***/
    public void shipHit(float multiplier = 1)
    {
        //award sound effect when player ship is hit
        PlaySound("playerHit");
        //decrement player's score by a significant amount
        score -= System.Convert.ToInt32(currentLevel * (30 / shipDefense) * multiplier);
        // The ship is destroyed only when the score drops below zero; the player check stops a
        // second explosion and game over once it is gone.
        if (score < 0 && player)
        {
            score = 0;
            //award sound effect when player ship is destroyed
            PlaySound("shipDestroyed");
            //award explosion when player ship is destroyed
            Instantiate(Resources.Load("shipExplosion"), player.transform.position, Quaternion.identity); //get the sprite and prefab that we made (prefab must be in resources folder) -> make it at certain location with no rotation
            Destroy(player);
            StartCoroutine(gameOver());
        }
        updateScore();
    }

    /*** function that occurs to increment a player's score if it collects a pickup ***/
    public void gotCollectible(int multiplier = 1)
    {
        // Each pickup adds level * 6 points whatever the multiplier; the multiplier only raises
        // the collected count.
        score = score + (currentLevel * 6);
        curCollected += multiplier;
        updateCollected();
        updateScore();
        if (curCollected >= goalCollected && !nextLevelStarted)
        {

            StartCoroutine(nextLevel(currentLevel + 1, currentMission));
            nextLevelStarted = true;
        }
    }

    /*** cap the score and show it in the UI ***/
    public void updateScore()
    {
        if (score > 999999)
        {
            score = 999999;
        }
        // The score is an integer, so the decimal part shown is always ".00".
        this.scoreText.text = score.ToString() + ".00";
    }

    /*** for game mode 4, display only the collected count ***/
    public void updateCollected()
    {
        if (gameMode == 4)
        {
            collectibleText.text = curCollected.ToString();
            return;
        }
        collectibleText.text = curCollected.ToString() + "/" + goalCollected.ToString();
    }

    /*** this function performs game mode-specific functions when an enemy ship is destroyed - generally incrementing the player's score ***/
    public void enemyDestroyed(Transform enemyPos, GameObject enemy = null, bool exempt = false)
    {
        //award explosion when enemy ship is destroyed
        PlaySound("shipDestroyed");
        if (gameMode == 4)
        {
            Instantiate(Resources.Load(FireworkTypes[Random.Range(0, FireworkTypes.Length)] + "Firework"), enemyPos.position, Quaternion.identity);
        }
        else
        {
            Instantiate(Resources.Load("shipExplosion"), enemyPos.position, Quaternion.identity); //get the sprite and prefab that we made (prefab must be in resources folder) -> make it at certain location with no rotation
        }

        

        //according to the game mode, initiate different events
        if (currentMission == 0) { currentMission = 1; }
        switch (gameMode)
        {
            case 1: //classic mode functionality: standard, destroy all enemies
                enemiesRemaining--;
                if (enemiesRemaining == 0)
                {
                    StartCoroutine(nextLevel(currentLevel + 1, currentMission));
                }
                // Adds a tenth of the current score, so kills grow the score faster as it rises:
                // level 2 with 100 points gives 100 + 20 + 10 = 130.
                score += (currentLevel * 10) + score/10;
                break;

            case 2: //collect mode functionality: spawn a collectible over the position of the destroyed ship
                if (!exempt)
                {
                    Instantiate(collectible, enemyPos.position, Quaternion.identity);

                }
                StartCoroutine(respawnEnemy(enemy));

                // currentMission must stay below 6 or the divisor is zero or negative; mission 2
                // at level 3 adds 3 * 7 plus score / 10 / 4.
                score += (currentLevel * (15/currentMission)) + score/10/(6-currentMission);
                break;

            case 3: //asteroids mode functionality: destroy a single ship to get a point
                StartCoroutine(respawnEnemy(enemy));
                // Mission 2 at level 3 adds 2 + round(3 * 2) = 8.
                score += currentMission + System.Convert.ToInt32(currentLevel * (5f * (currentMission / 5f)));
                break;

            case 4: //logistics mode functionality: destroy space debri to gather space-ite
                if (exempt)
                {
                    StartCoroutine(respawnEnemy(enemy));
                }
                else
                {
                    // gotCollectible already refreshes the collected text, so the following call
                    // only repeats it.
                    gotCollectible();
                    updateCollected();
                }
                // currentLevel 6 would divide by zero; level 5 is the highest this formula is
                // reached with.
                score += (currentLevel * 10) + score/10/(6-currentLevel);
                break;

            case 5: //escort mode functionality: similar to classic, but the immovable ship cannot be damaged either
                if (exempt)
                {
                    StartCoroutine(respawnEnemy(enemy));
                }
                else
                {
                    enemiesRemaining--;
                    if (enemiesRemaining == 0)
                    {
                        StartCoroutine(nextLevel(currentLevel + 1, currentMission));
                    }
                }
                score += 50 + (score/50);
                break;
        }

        updateScore();
    }

    //this is just to make the D.I.F. missions last longer
    IEnumerator respawnEnemy(GameObject enemy)
    {
        // Objects are only reactivated if they still exist after the 10 second wait; a destroyed
        // enemy is skipped.
        yield return new WaitForSeconds(10);
        if (enemy)
        {
            Instantiate(Resources.Load("ShipSpawn"), enemy.transform.position, Quaternion.identity);
            enemy.SetActive(true);
        }
    }


    /// <summary>
    /// end the game when the escort ship is destroyed
    /// </summary>
    public void escortDestroyed(Transform transform)
    {
        //award explosion when escort ship is destroyed
        PlaySound("shipDestroyed");

        Instantiate(Resources.Load("shipExplosion"), transform.position, Quaternion.identity);
        StartCoroutine(gameOver());
    }

    /// <summary>
    /// load the next scene / game level, increment the score, and reset appropriate parameters
    /// </summary>
    IEnumerator nextLevel(int l, int m)
    {
        // The two second delay lets explosions and sounds finish; if the player dies meanwhile,
        // the level never advances.
        yield return new WaitForSeconds(2);
        if (player)
        {
            currentLevel = l;
            if (l <= _maxScenes)
            {
                stopFiring = false;

                levelText.text = l.ToString();
                // Scene names follow "M{mission}Level{level}", e.g. "M2Level3".
                SceneManager.LoadScene("M" + m + "Level" + l.ToString());

                //change quote if on the Message of the Hour card
                if (quoteField)
                {
                    quoteField.GetComponent<QuoteField>().changeQuote(l);
                }
                nextLevelStarted = false;

                switch (gameMode)
                {
                    case 1: //classic mode functionality: standard, destroy all enemies
                        enemiesRemaining = enemyCount[l - 1];
                        break;

                    case 2: //collect mode functionality: spawn a collectible over the position of the destroyed ship
                    case 3: //asteroids mode functionality: destroy a single ship to get a point
                    case 4: //logistics mode functionalit:  destroy space debri to gather space-ite
                        curCollected = 0;
                        // The last level of collect and mining modes needs one pickup; other
                        // levels raise the goal by 5 each time.
                        if (l == 5 && (gameMode == 2 || gameMode == 4))
                        {
                            goalCollected = 1;
                        }
                        else
                        {
                            goalCollected += 5;
                        }
                        updateCollected();
                        break;

                    case 5: //escort mode functionality: onn escort ship instantiation, it resets to 100
                        enemiesRemaining = enemyCount[l - 1];
                        break;
                }

                // Fixed start positions; the persistent player and escort are moved back because
                // they are not recreated with the scene.
                player.transform.position = new Vector3(282, 61, 5);
                if(escortShip)
                {
                    escortShip.transform.position = new Vector3(334, 39, 6);
                    escortShip.GetComponent<Escort>().resetHealth();
                }
            }
            else //if it's the last scene, indicate the mission is complete
            {
                if (_gameGlobal)
                {
                    // The global score only ever keeps the higher value.
                    if (score > _gameGlobal.GetComponent<GameGlobal>().score)
                    {
                        _gameGlobal.GetComponent<GameGlobal>().score = score;
                    }
                    // Finishing mission m unlocks mission m + 1.
                    _gameGlobal.GetComponent<GameGlobal>().setLevelsUnlocked(m + 1);
                }
                Destroy(GameObject.Find("Player"));
                Destroy(GameObject.Find("EscortedShip"));
                Destroy(GameObject.Find("GameUI"));
                SceneManager.LoadScene("M" + m + "Complete");
            }
        }
    }

    /*** deal with end game when player's ship is destroyed ***/
    IEnumerator gameOver()
    {
        // Three second delay before the persistent objects are removed and the game-over scene
        // loads.
        yield return new WaitForSeconds(3);

        Destroy(GameObject.Find("GameUI"));
        Destroy(GameObject.Find("Player"));
        Destroy(GameObject.Find("EscortedShip"));

        SceneManager.LoadScene("GameOver");
    }

    /*** this function applies the sounds and orients them at the player's location ***/
    public void PlaySound(string clipName)
    {
        switch (clipName)
        {
            case "playerFire":
                audioSrc.PlayOneShot(playerFire, 0.1f);
                break;

            case "playerHit":
                audioSrc.PlayOneShot(playerHit, 0.8f);
                break;

            case "enemyFire":
                audioSrc.PlayOneShot(enemyFire, 0.5f);
                break;

            case "shipDestroyed":
                audioSrc.PlayOneShot(shipDestroyed, 0.4f);
                break;

            case "enemyHit":
                audioSrc.PlayOneShot(playerHit, 0.5f);
                break;

            default:
                break;
        }
    }

    //destroy the remaining enemy clones
    private void destroyClones()
    {
        // Only objects tagged "Enemy" are removed.
        GameObject[] spawns = GameObject.FindGameObjectsWithTag("Enemy");

        foreach(GameObject obj in spawns)
        {
            if(obj)
            {
                Destroy(obj);
            }
        }

    }
}
