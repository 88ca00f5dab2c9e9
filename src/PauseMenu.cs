/*
 * Toggles a pause overlay with Escape by setting Time.timeScale to 0 or 1 and recording the state
 * in a static flag; Start resumes so each scene opens unpaused with the overlay hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public static bool gamePaused = false;
    public GameObject pauseMenu;

    // Start is called when the script is initialized
    void Start()
    {
        Resume();
    }


    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (gamePaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    void Pause()
    {
        Cursor.visible = true;
        pauseMenu.SetActive(true);
        Time.timeScale = 0f;
        gamePaused = true;
    }

    public void Resume()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
        gamePaused = false;
    }

    public void LoadMenu()
    {
        // Time.timeScale is global and outlives scene loads, so resuming first keeps the menu from
        // opening frozen.
        Resume();
        Cursor.visible = true;
        Destroy(GameObject.Find("GameUI"));
        Destroy(GameObject.Find("Player"));
        Destroy(GameObject.Find("_CharacterSelect"));
        SceneManager.LoadScene("Menu");
    }
}
