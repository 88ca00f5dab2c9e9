using UnityEngine;

//holds the player's choices and progress across scenes
public class GameGlobal : MonoBehaviour
{
    //chosen ship and pilot, read by GameManager when setting up the player
    public Sprite selectedShip, characterFace;
    public string characterName;
    public int shipAttack, shipDefense, shipSpeed;

    //best score, unlocked missions and the mission picked in mission select
    public int score;
    public int levelsUnlocked = 1;
    public int selectedMission = 1;

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    //switch the background music, unless the clip is already playing
    public void changeBGM(AudioClip clip)
    {
        AudioSource audioSrc = GetComponent<AudioSource>();
        if (audioSrc.clip == clip && audioSrc.isPlaying)
        {
            return;
        }
        audioSrc.clip = clip;
        audioSrc.Play();
    }

    //keep the highest count; mission select has six missions
    public void setLevelsUnlocked(int n)
    {
        if (n > levelsUnlocked)
        {
            levelsUnlocked = System.Math.Min(n, 6);
        }
    }
}
