/*
 * Drives the mission select screen. On Start it removes the manager object and reads how many
 * missions GameGlobal has unlocked. It shows that many mission buttons and preselects the newest
 * one. StartMission then hands the chosen mission to GameGlobal and loads that mission's intro
 * scene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour
{
    private int levelsUnlocked;
    private int selectedMission = 1;
    private string[] missionDescs = new string[6];
    public TextMeshProUGUI missionDescText;   
    public GameObject[] missionButtons;
    private GameObject _gameGlobal;

    // Start is called before the first frame update
    void Start()
    {
        //destroy gamemanager
        Destroy(GameObject.FindGameObjectWithTag("Manager"));

        _gameGlobal = GameObject.Find("_GameGlobal");

        //load desc array
        missionDescs[0] = "Destroy all enemy ships to proceed";
        missionDescs[1] = "Destroy enemy ships and collect the dropped cargo";
        missionDescs[2] = "Protect the diplomat from enemy attacks";
        missionDescs[3] = "Destroy space rocks to reveal space-ite ore and collect it";
        missionDescs[4] = "Break the targets";
        missionDescs[5] = "Mistakes were made; rectify them";

        UpdateAvailableLevels();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void UpdateAvailableLevels()
    {
        int val = _gameGlobal.GetComponent<GameGlobal>().levelsUnlocked;
        // Counts past the array length are skipped, so an unlock count larger than missionButtons
        // shows only the buttons that exist.
        for(int i=0; i<val; i++)
        {
            if (i < missionButtons.Length)
            {
                missionButtons[i].SetActive(true);
            }

        }   
        SelectMission(val);
    }

    /// <summary>
    /// Expects a mission number from 1 to 6, because it indexes missionDescs at level minus one;
    /// for example, 3 shows the diplomat text.
    /// </summary>
    public void SelectMission(int level)
    {
        selectedMission = level;
        missionDescText.text = missionDescs[selectedMission-1];
    }

    public void StartMission()
    {
        _gameGlobal.GetComponent<GameGlobal>().selectedMission = selectedMission;
        // Selecting mission 3 loads the scene named M3Intro.
        SceneManager.LoadScene("M" + selectedMission.ToString() + "Intro");
    }
}
