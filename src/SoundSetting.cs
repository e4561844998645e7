/*
 * Shows and toggles the sound setting from a menu panel, storing it in PlayerPrefs under
 * "IsSoundOn", where 0 means on, so sound starts on when nothing is stored. settingSound swaps the
 * main buttons for the sounds group, and backToPlay swaps them back. setSound flips the static
 * isSoundOn and updates the ON/OFF label, the stored value and PlaySound's background music
 * together.
 */
using UnityEngine;
using UnityEngine.UI;

    public class SoundSetting : MonoBehaviour
    {

        public static bool isSoundOn = true;
        public Image play;
        public Image upgrade;
        public Image help;
        public Transform soundsGroup;
        public Text onText;

        private Text txt;
        private int soundValue;

        void Awake()
        {

            // 0, the default for a missing key, reads as on; any other value reads as off.
            soundValue = PlayerPrefs.GetInt("IsSoundOn");
            isSoundOn = (soundValue == 0 ? true : false);
            txt = onText.GetComponent<Text>();
            soundsGroup.gameObject.SetActive(false);
            if (isSoundOn)
            {
                txt.text = "ON";
            }
            else
            {
                txt.text = "OFF";
            }
        }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void settingSound()
        {
            setButtons(false);
            
        }

        /// <summary>
        /// true shows play, upgrade, help and this object's Image and hides the sounds group; false
        /// does the reverse.
        /// </summary>
        private void setButtons(bool status)
        {
            play.gameObject.SetActive(status);
            upgrade.gameObject.SetActive(status);
            help.gameObject.SetActive(status);
            transform.GetComponent<Image>().enabled = status; 
            soundsGroup.gameObject.SetActive(!status); 
        }
        public void backToPlay()
        {
            if (PlaySound.instance != null)
            {
                PlaySound.instance.playButtonSound();
            }
            setButtons(true);            	
        }

        /// <summary>
        /// The label, stored value and music all follow the new flag, so they stay in step with
        /// isSoundOn.
        /// </summary>
        public void setSound()
        {
            isSoundOn = !isSoundOn;
            print(isSoundOn);
            if (isSoundOn)
            {			   
                    txt.text = "ON";
                    PlayerPrefs.SetInt("IsSoundOn", 0);
                    PlaySound.instance.backgroungMusic.enabled = true;
            }
            else
            {
                txt.text = "OFF";
                PlayerPrefs.SetInt("IsSoundOn", 1);
                PlaySound.instance.backgroungMusic.enabled = false;
            }
        }
    }
