/*
 * Runs a level-select grid that pages sideways: 60 level images sit on five pages 1024 units
 * apart. The panel's local x is dragged by touch or mouse and then snapped to the nearest page
 * with iTween, or moved one page by the arrow buttons. Each level's state lives in PlayerPrefs
 * under "level" plus its id from LevelOrder.levelOrders, where -1 is locked and 0 or more is
 * unlocked, and the value also picks the star sprite. isSetArranged is false while a drag or snap
 * is under way and gates level taps, and isButtonPressed blocks dragging during an arrow move.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

    public class ScrollLevel : MonoBehaviour
    {
        /// <summary>
        /// Set false while the locked-level alert is open, which freezes drags and arrow buttons
        /// until canceLevelLockedAlert runs.
        /// </summary>
        public static bool isSetScrollable = true;
        /// <summary>
        /// Level id chosen here, kept static so later scenes can read it.
        /// </summary>
        public static int selectedLevel = 1;
        public Transform textLeveNum;
       
        public Image rightButton;
        public Image leftButton;

        public RawImage loadingImage;
        public RawImage alertLevelLocked;
        public Image[] levelsImage;
        public Sprite[] levelImgTexture;

        private Vector3 currentPos;
		private Vector3 prevPos;
        private Vector3 deltaPos;        
        private bool isPressed;
        private RectTransform rectTransform;
        

        /// <summary>
        /// Drag limits: x can go past 10 on the first page, or past -4106 on the last, only at
        /// reduced speed.
        /// </summary>
        private int X_MIN_VAL;
        private int X_MAX_VAL;
        /// <summary>
        /// Horizontal offset added to the panel's x at the end of every Update.
        /// </summary>
        private float speed;
        /// <summary>
        /// Local x of each page: page n sits at -1024 * n.
        /// </summary>
        private int[] valOfLevelsSet;
        private bool isSetArranged;
        private int rightButtonCount;
        private int leftButtonCount;
        private bool isButtonPressed;
        
        /// <summary>
        /// Screen area where a press starts a drag; leaving it ends the drag with a snap.
        /// </summary>
        private Rect setsRect;
        public bool mobile = true;
        /// <summary>
        /// 835x550 on a 1024x768 reference screen, scaled to the real screen with integer math: a
        /// 2048x1536 screen gives 1670x1100.
        /// </summary>
        private Vector2 LEVELSETSIZE;
		public bool stars;
        public static bool isStars;

        public static ScrollLevel instance;
        private int MAX_LEVEL = 60;

        public static bool isComingFromAreaScene;
        /// <summary>
        /// Zero-based slot of the last level opened; Start uses it to reopen that level's page.
        /// </summary>
        public static int index;

        private void Awake()
        {
            // Copies the inspector setting into the static that SetLevelImages reads.
            isStars = stars;
            rectTransform = gameObject.GetComponent<RectTransform>();
            LEVELSETSIZE = new Vector2(835 * Screen.width / 1024, 550 * Screen.height / 768);
            if (loadingImage != null)
            {
                loadingImage.gameObject.SetActive(false);
            }

            instance = this;
        }

        // Use this for initialization
        private void Start()
        {
            valOfLevelsSet = new int[5];
            valOfLevelsSet[0] = 0;
            valOfLevelsSet[1] = -1024;
            valOfLevelsSet[2] = -2048;
            valOfLevelsSet[3] = -3072;
            valOfLevelsSet[4] = -4096;

            X_MIN_VAL = valOfLevelsSet[4] - 10;
            X_MAX_VAL = 10;
            isSetArranged = true;                      
            // Centres the drag area on the screen.
            setsRect = new Rect(Screen.width / 2 - LEVELSETSIZE.x / 2, Screen.height / 2 - LEVELSETSIZE.y / 2, LEVELSETSIZE.x, LEVELSETSIZE.y);
            leftButton.gameObject.SetActive(false);

            // First-run setup: GetInt returns 0 for a missing key, so until flag11 is stored,
            // every level id 1 to 60 is set to -1 and only the first id in LevelOrder is unlocked
            // at 0.
            if (PlayerPrefs.GetInt("flag11") == 0)
            {
                for (int i = 1; i <= MAX_LEVEL; i++)
                {
                    PlayerPrefs.SetInt("level" + i, -1);
                }

                
                PlayerPrefs.SetInt("level"+LevelOrder.levelOrders[0], 0 );

                PlayerPrefs.SetInt("flag11", 1);
            }
          alertLevelLocked.gameObject.SetActive(false);

            // Images are built after the first-run setup so they read its values.
            SetLevelImages();

            // This reopens the page that holds the last chosen level. index is zero-based, so for
            // example index 12 (level 13) lands on the second page.
            if (index <= 11)
            {
                transform.localPosition = new Vector3(valOfLevelsSet[0], transform.localPosition.y, transform.localPosition.z);
            }
            else if (index >= 12 && index <= 23)
            {
                transform.localPosition = new Vector3(valOfLevelsSet[1], transform.localPosition.y, transform.localPosition.z);
            }
            else if (index >= 24 && index <= 35)
            {
                transform.localPosition = new Vector3(valOfLevelsSet[2], transform.localPosition.y, transform.localPosition.z);
            }
            else if (index >= 36 && index <= 47)
            {
                transform.localPosition = new Vector3(valOfLevelsSet[3], transform.localPosition.y, transform.localPosition.z);
            }
            else if (index >= 48 && index <= 59)
            {
                transform.localPosition = new Vector3(valOfLevelsSet[4], transform.localPosition.y, transform.localPosition.z);
            }

        }

        // Update is called once per frame
        private void Update()
        {
        
        	// Runs before the drag code, so the arrows reflect the position left by the previous
        	// frame's move.
        	handleTouchButtons();
		if(mobile)
            {
                // Off-screen sentinel. A frame with no touch keeps this point, which lies outside
                // setsRect, so a drag still marked as pressed is ended by the snap below.
                currentPos = new Vector3(-500f, -500f, -500f);
			if(Input.touchCount > 0)
                    {
				Touch touch = Input.GetTouch(0);
				
				// A touch that begins inside the area arms the drag; one that begins outside is
				// ignored.
				if(touch.phase == TouchPhase.Began)
                        {
					currentPos = Input.GetTouch(0).position;					
					if(setsRect.Contains(currentPos))                        
                            {
						isPressed = true;						
                    }
				}
				
				if(touch.phase == TouchPhase.Stationary)
                        {
					currentPos = touch.position;
					if(isPressed && isSetScrollable && !isButtonPressed)
                        {
						isSetArranged = false;
						Debug.Log("false");
                    }				
					speed = touch.deltaPosition.x;
                   }
				
				// Dragging moves the panel by two thirds of the finger's x motion, and by a fifth
				// of that past either limit. For example, 30 px becomes 20, or 4 when
				// overscrolled.
				if(touch.phase == TouchPhase.Moved)
                    {
					currentPos = touch.position;
					if(isPressed && isSetScrollable && !isButtonPressed)
                        {
						isSetArranged = false;
						Debug.Log("false");						
						speed = touch.deltaPosition.x/1.5f;
							
                        if(rectTransform.localPosition.x>X_MAX_VAL)
						{
							speed/=5;
						}
						else if(rectTransform.localPosition.x<X_MIN_VAL)
						{
							speed/=5;
						}
                    }				
                 }
				   if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
						currentPos = touch.position;
					}				
                 }			
			
			// On touch, a release snaps to the nearest page, as with the mouse.
			if(!setsRect.Contains(currentPos) && isPressed )
                {
				speed = 0f;
				// val is the position in pages. An x of -1600 gives 1.5625, which falls in 1.5 to
				// 2.5 and snaps to page 2 at -2048. Any x above 0 gives a negative val and snaps
				// to page 0.
				float val = (-1f *rectTransform.localPosition.x)/1024f;
				isPressed = false;		
				if(val<=0.5f)                                
                        {
					arrageLevelSet(valOfLevelsSet[0]); 
				    }				
				if(val> 0.5f && val <1.5f)
					arrageLevelSet(valOfLevelsSet[1]);
				if(val>=1.5f && val<2.5f)
					arrageLevelSet(valOfLevelsSet[2]);
				if(val>=2.5f && val<3.5f)
					arrageLevelSet(valOfLevelsSet[3]);
				if(val>=3.5f)                
                    {
					arrageLevelSet(valOfLevelsSet[4]); 
				    }			
				}
			
			
		}
		else
                {
			// Mouse mode: a press inside the area arms the drag and records the start point.
			if(Input.GetMouseButtonDown(0))
                    {
				currentPos = Input.mousePosition;
				prevPos = currentPos;							
				if(setsRect.Contains(currentPos))                        
                        {
					isPressed = true;					
                }
			}
			
			// The drag ends on release, or when the last recorded pointer lies outside the area,
			// and then snaps the same way as the touch path.
			if(Input.GetMouseButtonUp(0) || !setsRect.Contains(currentPos))
                    {
				if(isPressed)
                            {
					isPressed = false;                    
					float val = (-1f *rectTransform.localPosition.x)/1024f;
					if(val<=0.5f)                            
                                {
						arrageLevelSet(valOfLevelsSet[0]); 
					}					
					if(val> 0.5f && val <1.5f)
                                {
						arrageLevelSet(valOfLevelsSet[1]); 
					}					
					if(val>=1.5f && val<2.5f)                            
                                {
						arrageLevelSet(valOfLevelsSet[2]); 
					}					
					if(val>=2.5f && val<3.5f)                            
                                {
						arrageLevelSet(valOfLevelsSet[3]); 
					}					
					if(val >=3.5f)                            
                                {
						arrageLevelSet(valOfLevelsSet[4]); 
                    }
				}
			}		
			
			// While dragging, speed is the pointer's x movement since the last frame, applied one
			// to one and cut to a third beyond the limits. Otherwise speed is 0, so the panel
			// stays put or follows iTween.
			if(isPressed && isSetScrollable && !isButtonPressed)
                {
				currentPos = Input.mousePosition;
				deltaPos.x = currentPos.x-prevPos.x;
				speed = deltaPos.x;
				prevPos = currentPos;
				isSetArranged = false;
				Debug.Log("false");				
				if(rectTransform.localPosition.x>X_MAX_VAL)
					speed/=3;
				else if(rectTransform.localPosition.x<X_MIN_VAL)
					speed/=3;
				}
			else
                {               
				speed = 0;
			}
		}
		// Applied every frame in both modes; with speed 0 it leaves x where iTween put it.
		rectTransform.localPosition = new Vector3(rectTransform.localPosition.x+speed,rectTransform.localPosition.y,rectTransform.localPosition.z);						

	}

		/// <summary>
		/// Snaps to a page at 1500 units per second: from x -1600 to -2048 is 448 units, about 0.3
		/// s. It is ignored during an arrow move. When the panel is already on the page, dur is 0
		/// and isSetArranged is set at once without a tween; otherwise SetTheLevelPosition sets it
		/// when the tween's time is up.
		/// </summary>
		private void arrageLevelSet(int targetPos)
		{
			if (!isButtonPressed) {
				float speedVal = 1500;
				
				float diff = rectTransform.localPosition.x - targetPos;
				diff = diff > 0 ? diff : -1 * diff;
				float dur = diff / speedVal;
				StartCoroutine (SetTheLevelPosition (dur));
				if (dur == 0) {
					isSetArranged = true;
					return;
				}
				iTween.MoveTo (rectTransform.gameObject, iTween.Hash ("position", new Vector3 (targetPos, rectTransform.localPosition.y, rectTransform.localPosition.z), "isLocal", true, 
				                                                      "time", dur, "easeType", iTween.EaseType.linear));
		}
		}

        private IEnumerator SetTheLevelPosition(float dur)
        {
            yield return new WaitForSeconds(dur);
            isSetArranged = true;
        }

        public bool getIsSetArranged()
		{
			return isSetArranged;
		}
        
        /// <summary>
        /// Moves one page right (x minus 1024) from the current x over 0.4 s. It is refused during
        /// a drag, during another arrow move, or while the alert is open. The button hides now, and
        /// handleTouchButtons shows it again after isButtonPressed clears.
        /// </summary>
        public void rightButtonPressed()
        {
          print("right");
            if (!isButtonPressed && isSetScrollable && !isPressed)
            {
                isButtonPressed = true;
                rightButtonCount++;
                rightButton.gameObject.SetActive(false);
                float targetPos = rectTransform.localPosition.x - 1024;
                float dur = .4f;            

                iTween.MoveTo(rectTransform.gameObject, iTween.Hash("position", new Vector3(targetPos,rectTransform.localPosition.y,rectTransform.localPosition.z), "isLocal", true, 
                                                                      "time", dur, "easeType", iTween.EaseType.linear));
                StartCoroutine(allowButonPressedAfterDelay(dur));                
                
                if (PlaySound.instance != null)
                {
                    PlaySound.instance.playButtonSound();
                }
            }
            
        }
        
        /// <summary>
        /// Waits the move time plus 0.1 s so the tween has finished before input is accepted again.
        /// </summary>
        private IEnumerator allowButonPressedAfterDelay(float dur)
        {
            yield return new WaitForSeconds(dur + .1f);
            isButtonPressed = false;
        }

        /// <summary>
        /// Mirror of rightButtonPressed, moving x up by 1024.
        /// </summary>
        public void leftButtonPressed()
        {
            if (!isButtonPressed && isSetScrollable && !isPressed)
            {
                isButtonPressed = true;
                leftButtonCount++;
                leftButton.gameObject.SetActive(false);
                float targetPos = rectTransform.localPosition.x + 1024;
                float dur = .4f;
 				
                iTween.MoveTo(rectTransform.gameObject, iTween.Hash("position", new Vector3(targetPos,rectTransform.localPosition.y,rectTransform.localPosition.z), "isLocal", true, 
                                                                      "time", dur, "easeType", iTween.EaseType.linear));
                StartCoroutine(allowButonPressedAfterDelay(dur));                

                if (PlaySound.instance != null)
                {
                    PlaySound.instance.playButtonSound();
                }
            }
         
        }

        /// <summary>
        /// Arrow visibility from x: at 0 or above only the right arrow shows, at -1024 or below
        /// both show, and at -4096 or below the right arrow is hidden again, so the order of the
        /// checks matters. Between 0 and -1024 nothing changes.
        /// </summary>
        private void handleTouchButtons()
        {

            if (rectTransform.localPosition.x >= 0f && !isButtonPressed)
            {                
                leftButton.gameObject.SetActive(false);
                rightButton.gameObject.SetActive(true);
            }

            if (rectTransform.localPosition.x <= valOfLevelsSet[1] && !isButtonPressed)
            {
                rightButton.gameObject.SetActive(true);
                leftButton.gameObject.SetActive(true);
            }

            if (rectTransform.localPosition.x <= valOfLevelsSet[4])
            {                
                rightButton.gameObject.SetActive(false);
            }

        }
        /// <summary>
        /// Loads the scene named "level" plus the number, with no lock check.
        /// </summary>
        public void setLevelDirectly(int levelNum)
        {
			ActiveLoadingImage(true);
			Application.LoadLevel("level"+levelNum);
        }
		
		public void loadBikeSelectionScence()
		{
			ActiveLoadingImage(true);
			Application.LoadLevel("BikeSelection");			
		}
        /// <summary>
        /// Entry point for level buttons; levelNum is the 1-based slot on the grid.
        /// </summary>
        public void setLevel(int levelNum)
        {
            Debug.Log("level "+levelNum);
            StartCoroutine(CheckLevelStatus(levelNum));            
        }

        private IEnumerator CheckLevelStatus(int levelNum)
        {
            // The status is read one frame later, after that frame's Update. Nothing happens while
            // a drag or snap has isSetArranged false.
            yield return null;
            // Maps slot to id: levelNum 13 reads levelOrders[12], and index 12 later reopens page
            // 2.
            int val = PlayerPrefs.GetInt("level"+LevelOrder.levelOrders[levelNum-1]);
            
            Debug.Log("selectedLvlStatus "+val);
            Debug.Log("isSetArranged  "+isSetArranged);
            if (isSetArranged)
                {
                 if(val >=0)
                        {
                    ActiveLoadingImage(true);                    
					selectedLevel = LevelOrder.levelOrders[levelNum-1];
                    index = levelNum-1;
                    
                    Debug.Log("Index " + index);
                    isComingFromAreaScene = true;
					loadBikeSelectionScence();
				}
				else
                    {
                        // Locked: the alert also blocks scrolling and the arrows until it is
                        // cancelled.
                        showLevelLockedAlert();
                        if (PlaySound.instance != null)
                    {
                        PlaySound.instance.playAlertSound();
                    }

                }
			}                

        }

        private void ActiveLoadingImage(bool status)
        {
            if (loadingImage != null)
            {
                loadingImage.gameObject.SetActive(status);
            }
        }
        // coustom pop up 
        public void showLevelLockedAlert()
        {
			alertLevelLocked.gameObject.SetActive(true);
			isSetScrollable = false;
		}

		public void canceLevelLockedAlert()
		{
			alertLevelLocked.gameObject.SetActive(false);
			isSetScrollable = true;
            if (PlaySound.instance != null)
            {
                PlaySound.instance.playButtonSound();
            }

		}
        
		public void SetLevelImages()
		{
            // Reads 60 entries each from levelsImage and LevelOrder.levelOrders.
            for (int i = 0; i < MAX_LEVEL; i++)
			{				
				int val = PlayerPrefs.GetInt("level"+LevelOrder.levelOrders[i]);
                // Values above 3 count as 3. With stars on, values 0 to 3 pick sprites 1 to 4;
                // with stars off, every unlocked level uses sprite 1. Sprite 0 marks a locked
                // level.
                val = val > 3 ? 3 : val;
                if (val >= 0)
                {
                    
                    if(isStars)
					levelsImage[i].sprite = levelImgTexture[val + 1];
                    else
                    {
                        levelsImage[i].sprite = levelImgTexture[1];
                    }



                    // Each unlocked level gets a number label centred on its image, with font size
                    // 60 at 1024 px wide scaled by screen width, so 120 at 2048. The label shows
                    // the slot i + 1, not the id from LevelOrder, and each call adds a new label.
                    Transform txtLevelNum = Instantiate(textLeveNum, new Vector3(0f, 0f, 0f), Quaternion.identity);
                    txtLevelNum.SetParent(levelsImage[i].transform);
                    txtLevelNum.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
                    Text t = txtLevelNum.GetComponent<Text>();
                    t.fontSize = 60 * Screen.width/1024;
                    t.text = (i + 1).ToString();
                }
                else
                {
                 
                    levelsImage[i].sprite = levelImgTexture[0];
                }
            }
        }
}
