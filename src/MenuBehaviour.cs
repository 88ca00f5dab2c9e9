using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuBehaviour : MonoBehaviour
{
    private GameObject _gameGlobal;

    // Start is called before the first frame update
    void Start()
    {
        _gameGlobal = GameObject.Find("_GameGlobal");

        //destroy gameManager component
        Destroy(GameObject.Find("_GameManager"));
        Destroy(GameObject.Find("GameUI"));

        //for some reason the cursor doesn't immediately show up when the game starts
        if(!Cursor.visible)
        {
            Cursor.visible = true;
        }
    }

    //i figured it would more effiecinet to make this a general function: you give an int according to the desired event
    public void triggerMenuBehavior(int i)
    {
        // Case 0 and any unknown value both quit the application.
        switch (i)
        {
            //exit scene
            case 0:
            default:
                Application.Quit();
                break;

            case 1:
                //load next level
                SceneManager.LoadScene("MissionSelect");
                break;
            
            case 2:
                //load main menu
                SceneManager.LoadScene("Menu");
                break;
            
            case 3:
                //load profiles
                SceneManager.LoadScene("Profiles");
                break;

            case 4:
                //load character profile
                SceneManager.LoadScene("CharacterSelect");
                break;

            case 5:
                //load credits
                SceneManager.LoadScene("Credits");
                break;
        }
    }

    //this function resets the current level to 1, then begins the game
    public void startGame()
    {
        int val = _gameGlobal.GetComponent<GameGlobal>().selectedMission;
        // Always starts from the first level of the selected mission.
        SceneManager.LoadScene("M" + val.ToString()+ "Level1");
    }

    //closes the instructions box 
    public void closeInstructions()
    {
        GameObject.Find("ControlPanel").SetActive(false);
    }

}
