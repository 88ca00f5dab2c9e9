using UnityEngine.SceneManagement;
using UnityEngine;

public class IntroBehavior : MonoBehaviour
{
    public int currentMission; // 1, 2, 3, 4, 5, or 6

    // Start is called before the first frame update
    void Start()
    {
        //destroy the member of the character select that must be loaded
        Destroy(GameObject.Find("_CharacterSelect"));
        // The escort ship persists between scenes, so it is removed here before a new mission
        // begins.
        Destroy(GameObject.Find("EscortedShip"));
    }

    public void changeScene(int i)
    {
        // Values outside 1 to 5 do nothing.
        switch (i)
        {
            //load next level
            case 1:
                SceneManager.LoadScene("MissionSelect");
                break;
            case 2:
                SceneManager.LoadScene("CharacterSelect");
                break;
            case 3:
                SceneManager.LoadScene("Menu");
                break;
            case 4:
	            SceneManager.LoadScene("Credits");
                break;
            case 5:
	            SceneManager.LoadScene("Ending");
                break;

            default:
                break;
        }
    }
}
