using UnityEngine;

public class PauseGameOnAds : MonoBehaviour {

    public delegate void AdLauchedEH();
    public event AdLauchedEH OnAdLaunchEvent;

    public static PauseGameOnAds instance;

	void Awake()
	{
        instance = this;
	}

    // Use this for initialization
    void Start () {       
	}
	
	// Update is called once per frame
	void Update () {		
	}

    /* Methodcalled on ad launched */
    public void OnAdLaunched()
    {
        Debug.Log("Ad Launched....");
        // Pauses only while the race is undecided; a WIN_STATUS of 0 means the race is still
        // running.
        if(GamePlayUIManager.WIN_STATUS == 0)
        {
            Debug.Log("Ad Launched during GamePlay Now Pause The Game...");
            GamePlayUIManager.instance.OnAdLaunched();
        }
    }

    void OnDestroy()
    {

    }
}
