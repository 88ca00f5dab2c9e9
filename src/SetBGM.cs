using UnityEngine;

public class SetBGM : MonoBehaviour
{
    public AudioClip bgm;
    private GameObject _gameGlobal;

    // Start is called before the first frame update
    void Start()
    {
        _gameGlobal = GameObject.Find("_GameGlobal");
        // Requires a "_GameGlobal" object in the scene to exist.
        _gameGlobal.GetComponent<GameGlobal>().changeBGM(bgm);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
