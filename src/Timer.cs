/*
 * Counts a countdown down while canCount is set, except on level 5. At zero it clamps the value,
 * stops counting and sets GameManager's stopFiring, which GameManager's mode 4 logic reads as the
 * end of the level.
 */
using UnityEngine;
using TMPro;

public class Timer : MonoBehaviour
{
    public TextMeshProUGUI uiText;
    public float countdownTime, timer;
    public bool canCount;
    private GameObject _gameManager;

    // Start is called before the first frame update
    void Start()
    {
        _gameManager = GameObject.FindGameObjectWithTag("Manager");
        timer = countdownTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (_gameManager.GetComponent<GameManager>().currentLevel != 5)
        {
            if (timer >= 0 && canCount)
            {
                timer -= Time.deltaTime;
                // The F format shows two decimals, so 12.3456 displays as 12.35.
                uiText.text = timer.ToString("F");
                
            }
            if (timer <= 0)
            {
                timer = 0;
                canCount = false;
                _gameManager.GetComponent<GameManager>().stopFiring = true;
            }
            uiText.text = timer.ToString("F");
        }
        

    }
    
}
