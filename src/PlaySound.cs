/*
 * Keeps one persistent sound object across scenes: the first instance survives scene loads and
 * becomes instance, and later ones destroy themselves. Start creates the background music source.
 * Update then drives that source every frame by comparing the static targetMusicFlag, which other
 * code sets, with currentMusicFlag. The play methods fire one-shot effects through the audio
 * source, each only while SoundSetting.isSoundOn is true.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

    public AudioClip bgMusic;
    public AudioClip swipeSound;
    public AudioClip newRecord;
    public AudioClip starSound_1;
    public AudioClip starSound_2;
    public AudioClip starSound_3;
    public AudioClip winSound;
    public AudioClip stunt_Flip_sound;
    public AudioClip alertSound;
    public AudioClip buttonSound;
    public AudioClip scoreSound;

    static bool isCreatedd;

    public static PlaySound instance;

    AudioSource audio;

    [HideInInspector]
    public AudioSource backgroungMusic;
    AudioSource stuntAudio;
    [HideInInspector]
    public AudioListener audioListener;

    public static string currentMusicFlag;
    public static string targetMusicFlag;

	void Awake()
	{
        // This runs before the duplicate check, so loading a scene that contains another PlaySound
        // still resets the target to "menu".
        targetMusicFlag = "menu";
        DontDestroyOnLoad(transform.gameObject);
        targetMusicFlag = "menu";
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            isCreatedd = true;
            instance = this;
            audioListener = GetComponent<AudioListener>();
        }
        

    }
	// Use this for initialization
	void Start ()
    {
        transform.gameObject.AddComponent<AudioSource>();
        audio = GetComponent<AudioSource>();
        transform.gameObject.AddComponent<AudioSource>();
        stuntAudio = GetComponent<AudioSource>();

        backgroungMusic = gameObject.AddComponent<AudioSource>();
        backgroungMusic.loop = true;
        backgroungMusic. playOnAwake = true;
        backgroungMusic.clip = bgMusic;
        backgroungMusic.volume = 1;
        backgroungMusic.pitch = 1;
        backgroungMusic.rolloffMode = AudioRolloffMode.Linear;

        // PlayerPrefs.GetInt returns 0 for a missing key, so the music source starts enabled
        // unless IsSoundOn has been stored as non-zero.
        backgroungMusic.enabled = PlayerPrefs.GetInt("IsSoundOn") == 0 ? true : false;

    }

	// Update is called once per frame
	void Update ()
    {
        if (SoundSetting.isSoundOn)
        {
            // Any target other than "none" restarts music that has stopped. This check runs before
            // the change handling below.
            if (targetMusicFlag != "none" && !backgroungMusic.isPlaying)
            {
                backgroungMusic.Play();
            }

            // On a change, "menu" calls Play, which restarts the clip from its start even if it
            // was playing, and "none" stops it; other values only update currentMusicFlag. Because
            // currentMusicFlag starts null, the first frame with sound on counts as a change.
            if (currentMusicFlag != targetMusicFlag)
            {
                if (targetMusicFlag == "menu")
                {
                    backgroungMusic.Play();
                }
                if (targetMusicFlag == "none")
                {
                    backgroungMusic.Stop();

                }
                currentMusicFlag = targetMusicFlag;
            }
        }
        else
        {
            // Turning sound off stops the music without touching the flags. Once sound is back on,
            // the first check above resumes it unless the target is "none".
            if (backgroungMusic.isPlaying)
            {
                backgroungMusic.Stop();
            }
        }

    }

    public void playButtonSound()
    {
        if (SoundSetting.isSoundOn)
        {
            // PlayOneShot lets clips overlap on the same source instead of replacing one another.
            audio.PlayOneShot(buttonSound);
        } 
    }
    public void playStuntSound()
    {
        print(stuntAudio.isPlaying);
        if (SoundSetting.isSoundOn)
        {
            audio.PlayOneShot(stunt_Flip_sound);
        }
    }

    public void playStar1Sound()
    {
        if (SoundSetting.isSoundOn)
        {          
            audio.PlayOneShot(starSound_1);            
        }
    }
    public void playStar2Sound()
    {
        if (SoundSetting.isSoundOn)
        {
            audio.PlayOneShot(starSound_2);
        }
    }
    public void playStar3Sound()
    {
        if (SoundSetting.isSoundOn)
        {
            audio.PlayOneShot(starSound_3);
        }
    }
    public void playNewRecordSound()
    {
        if (SoundSetting.isSoundOn)
        {
            audio.PlayOneShot(newRecord);
        }
    }

    public void playWinSound()
    {
        if (SoundSetting.isSoundOn)
        {
            audio.PlayOneShot(winSound);
        }
    }
    public void playScoreSound()
    {
        if (SoundSetting.isSoundOn)
        {
            audio.PlayOneShot(scoreSound);
        }
    }
    public void playSwipeSound()
    {
        if (SoundSetting.isSoundOn)
        {
            audio.PlayOneShot(swipeSound);
        }
    }
    public void playAlertSound()
    {
        if (SoundSetting.isSoundOn)
        {
            audio.PlayOneShot(alertSound);
        }
    }

    public void PlayBackgroundMusic()
    {
        // Setting the flag to "menu" keeps Update from stopping the music, as it would under
        // "none".
        targetMusicFlag = "menu";
        backgroungMusic.Play();        
       
    }

    public void PlayCrashedSound()
    {
       
    }
}
