/*
 * Drives one racer's trigger collider during a replay. Each LateUpdate it compares that racer's
 * entry in ReplayComponents.crashedState with its own latch. On the edge into a crash it blackens
 * the renderer, shows the blast effect, hides the rider meshes and raises OnCrashedEvent, and on
 * the edge back to 0 it undoes this through coroutines over about a second. The copy whose parent
 * is named "plrRplyParent" reads slot 0, and every other copy reads slot opponentNumber. Trigger
 * callbacks between racers fade the overlapped opponent to about 0.2 alpha and back, using that
 * opponent's collisionFlag as a small state machine.
 */
using System.Collections;
using UnityEngine;

    public class ReplayTrigger : MonoBehaviour
    {		
   		/// <summary>
   		/// Tag restored by EnableCollision after a crash. While crashed the tag is "PlrTriggerOff",
   		/// so none of the trigger callbacks below match this racer.
   		/// </summary>
   		public string myTag;	
		public Transform platformReference;	
		public string parentName;	
		public Material myMaterial;	
		private Material[] playerCarMaterials;	
		private Material[] oppMaterials;
        /// <summary>
        /// Edge latch for LateUpdate: it is 1 once the crash has been handled and 0 once the
        /// restore has, so each block runs a single time per change of crashedState.
        /// </summary>
        private int crashedFlag;
		/// <summary>
		/// Slot in crashedState, blastEffects and animationCharacters. opponentCarMaterials is read
		/// at opponentNumber - 1, so opponents start at 1 and slot 0 is left to the player.
		/// </summary>
		public int opponentNumber;
		/// <summary>
		/// Fade state written by other racers' trigger callbacks: 0 is opaque and free, 1 is fading
		/// out while overlapped, -1 means the overlap ended and is waiting, and -2 is fading back
		/// in, after which HandleTransparent returns it to 0.
		/// </summary>
		public int collisionFlag;
		/// <summary>
		/// Current alpha shared by the fade-out and fade-in coroutines. It is stepped, not
		/// recomputed, so each fade continues from where the last one stopped.
		/// </summary>
		private float alphaValue;
		[HideInInspector]
        public float duration;
		public Material transparentMaterial;
        public delegate void OnCrashed_EH();
        public event OnCrashed_EH OnCrashedEvent;
        public delegate void OnRestartFromCP_Replay();
        public event OnRestartFromCP_Replay OnRestartFromCP_replay;
        
        private int ALPHA_VALUE;
        private Color lerpcolor;

        public delegate void RestartPlayerFromCP_Replay();
        /// <summary>
        /// Static, and raised only from the player branch of LateUpdate when that racer restarts;
        /// opponents never raise it.
        /// </summary>
        public static event RestartPlayerFromCP_Replay OnRestartPlayerFromCP_Replay;

		void Start () {
			parentName = transform.parent.name;
			// The fades change this material's color alpha; it is taken from the renderer at
			// Start.
			transparentMaterial = GetComponent<Renderer>().material;
			duration = 0.5f;
			// The racer starts opaque, so the first overlap fades it from 1.
			alphaValue = 1f;
			// One slot per recorded target in RecordingManager.
			playerCarMaterials = new Material[RecordingManager.instance.targets.Length];
			oppMaterials = new Material[RecordingManager.instance.targets.Length];
		}

        void LateUpdate()
        {
            if (parentName == "plrRplyParent")
            {                            
                // Crash edge: any crashedState of 1 or more counts as crashed, and crashedFlag
                // stops the block from running again on later frames.
                if (ReplayComponents.crashedState[0] >= 1 && crashedFlag == 0)
                {
                    crashedFlag = 1;
                    GetComponent<Renderer>().material = ReplayComponents.instance.blackMaterial;
                    ReplayComponents.instance.blastEffects[0].position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                    ReplayComponents.instance.blastEffects[0].gameObject.SetActive(true);
                    
                    if (ReplayComponents.instance.IsAnimCharacterPresent == true)
                    {
                        for (int i = 0; i < ReplayComponents.instance.animationCharacters[0].GetComponent<FollowBodyInReplay>().characterMeshes.Length; i++)
                        {
                            // Moves the rider meshes to the IgnoreInReplay layer while crashed;
                            // EnableCharacter later blinks them back to Default.
                            ReplayComponents.instance.animationCharacters[0].GetComponent<FollowBodyInReplay>().characterMeshes[i].gameObject.layer = LayerMask.NameToLayer("IgnoreInReplay");
                        }
                    }
                    
                    transform.tag = "PlrTriggerOff";
                    // Only the player's crash spawns the splash, 2 units above the car, with the
                    // prefab's own local rotation.
                    Instantiate(ReplayComponents.instance.splashEffect, new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z), ReplayComponents.instance.splashEffect.transform.localRotation);                    
                    print ("Crashed__Player");
                    OnCrahshed_Replay();
                }
                else if (ReplayComponents.crashedState[0] == 0 && crashedFlag == 1)
                {
                    crashedFlag = 0;                    
                    if (ReplayComponents.instance.IsAnimCharacterPresent == true)
                    {
                        StartCoroutine(EnableCharacter("Player"));
                    }                    
                    
                    StartCoroutine(EnableCollision());                    
                    OnRestartFromCp_Replay();
                    print ("ResetCrashed__Player");

                    if (OnRestartPlayerFromCP_Replay != null)
                    {
                        OnRestartPlayerFromCP_Replay();
                    }
                }
		}
        else
        {
			 // The same crash edge for an opponent, read from its own slot. Unlike the player
			 // there is no splash, and the tag changes before the material.
			 if (ReplayComponents.crashedState[opponentNumber] >= 1 && crashedFlag == 0)
                {
					crashedFlag = 1;                                     
                    transform.tag = "PlrTriggerOff";
                     GetComponent<Renderer>().material = ReplayComponents.instance.blackMaterial;
                     ReplayComponents.instance.blastEffects[opponentNumber].position = new Vector3(transform.position.x,transform.position.y,transform.position.z);
                     ReplayComponents.instance.blastEffects[opponentNumber].gameObject.SetActive(true);

                    if (ReplayComponents.instance.IsAnimCharacterPresent == true)
                    {
                        for (int i = 0; i < ReplayComponents.instance.animationCharacters[opponentNumber].GetComponent<FollowBodyInReplay>().characterMeshes.Length; i++)
                        {
                            ReplayComponents.instance.animationCharacters[opponentNumber].GetComponent<FollowBodyInReplay>().characterMeshes[i].gameObject.layer = LayerMask.NameToLayer("IgnoreInReplay");
                        }
                    }

                    OnCrahshed_Replay();
				}
				else if (ReplayComponents.crashedState[opponentNumber] == 0 && crashedFlag == 1)
				{
                    // Opponent restore: the static event is not raised, only
                    // OnRestartFromCP_replay after its 0.2 s delay.
                    crashedFlag = 0;                 
                    StartCoroutine(EnableCollision());

                    if (ReplayComponents.instance.IsAnimCharacterPresent == true)
                    {
                        StartCoroutine(EnableCharacter("Opponent"));
                    }                    
                    OnRestartFromCp_Replay();
				}
			}


		}

        /// <summary>
        /// Blinks the rider meshes over about one second with ten 0.1 s waits: hidden on even steps
        /// and on the Default layer on odd ones, so step 9 leaves them visible. "Player" picks slot
        /// 0; any other string picks opponentNumber.
        /// </summary>
        private IEnumerator EnableCharacter(string _name)
        {
            
            int value;
            if (_name == "Player")
            {
                value = 0;
            }
            else
            {
                value = opponentNumber;
            }
  
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(0.1f);
                for (int j = 0; j < ReplayComponents.instance.animationCharacters[value].GetComponent<FollowBodyInReplay>().characterMeshes.Length; j++)
                {
                    if (i % 2 == 0)
                    {
                        ReplayComponents.instance.animationCharacters[value].GetComponent<FollowBodyInReplay>().characterMeshes[j].gameObject.layer = LayerMask.NameToLayer("IgnoreInReplay");
                    }
                    else
                    {
                        ReplayComponents.instance.animationCharacters[value].GetComponent<FollowBodyInReplay>().characterMeshes[j].gameObject.layer = LayerMask.NameToLayer("Default");
                    }
                }                
            }            
        }

        /// <summary>
        /// Restores the look at once by hiding the blast and reassigning the material. For the
        /// player it is chosen by BikeSelection.selectedItem; for an opponent it is
        /// opponentCarMaterials[opponentNumber - 1], so opponent 2 uses element 1.
        /// </summary>
        IEnumerator EnableCollision()
		{
			if(parentName=="plrRplyParent")
            {
                ReplayComponents.instance.blastEffects[0].gameObject.SetActive(false);
                GetComponent<Renderer>().material = ReplayComponents.instance.playerCarMaterials[BikeSelection.selectedItem];
            }
			else
            {
                ReplayComponents.instance.blastEffects[opponentNumber].gameObject.SetActive(false);
                GetComponent<Renderer>().material = ReplayComponents.instance.opponentCarMaterials[opponentNumber - 1];
            }
			yield return new WaitForSeconds (0.7f);
			// Putting myTag back re-enables this racer's trigger checks, which all compare tags.
			transform.gameObject.tag = myTag;
			yield return new WaitForSeconds (0.1f);
		}

        /// <summary>
        /// Plays the game-over sound when a SoundManger exists, then raises OnCrashedEvent if
        /// anything has subscribed.
        /// </summary>
        public void OnCrahshed_Replay()
        {
            if (SoundManger.instance != null)
            {
               SoundManger.instance.GameOverSound();
            }

            if (OnCrashedEvent != null)
            {
                OnCrashedEvent();
            }
        }
        
        public void OnRestartFromCp_Replay()
        {
            StartCoroutine(OnResarFromCp_Delay());            
        }
        
        /// <summary>
        /// Subscribers hear about the restart 0.2 s after it, not in the same frame.
        /// </summary>
        IEnumerator OnResarFromCp_Delay()
        {
            yield return new WaitForSeconds(.2f);
            if (OnRestartFromCP_replay != null)
            {
                OnRestartFromCP_replay();
            }
        }            
        
        /// <summary>
        /// Only the other racer is faded. A "Player" fades any opponent it touches, and an
        /// "Opponent" fades another opponent only while its own flag is 0. The other's flag goes to
        /// 1 first, so a second trigger during the same overlap does not start another fade.
        /// </summary>
        void OnTriggerEnter(Collider other)
		{
			if (this.transform.tag == "Player" && other.tag == "Opponent") {
				if (other.GetComponent<ReplayTrigger> ().collisionFlag == 0) {
					other.GetComponent<ReplayTrigger> ().collisionFlag = 1;
					other.GetComponent<ReplayTrigger> ().HandleOppTransparent (0);				
				}
		}

			if (this.transform.tag == "Opponent" && other.tag == "Opponent" && collisionFlag == 0) {
				if(other.GetComponent<ReplayTrigger>().collisionFlag == 0)
				{
					other.GetComponent<ReplayTrigger> ().collisionFlag = 1;	
					other.GetComponent<ReplayTrigger> ().HandleOppTransparent (0);
				}					

			}
		}
        
/// <summary>
/// Repeats the enter checks on every frame of an overlap. An opponent whose flag was still -1 or -2
/// when the overlap began is faded once its flag returns to 0.
/// </summary>
private void OnTriggerStay(Collider other)
		{
            if (this.transform.tag == "Opponent" && other.tag == "Opponent" && collisionFlag == 0)
					{
						if(other.GetComponent<ReplayTrigger>().collisionFlag == 0)
						{
								other.GetComponent<ReplayTrigger>().collisionFlag = 1;	
								other.GetComponent<ReplayTrigger>().HandleOppTransparent (0);
						}					
				
					}
				if (this.transform.tag == "Player" && other.tag == "Opponent" && collisionFlag == 0) {
					if (other.GetComponent<ReplayTrigger> ().collisionFlag == 0) {
						other.GetComponent<ReplayTrigger> ().collisionFlag = 1;
						other.GetComponent<ReplayTrigger> ().HandleOppTransparent (0);				
					}
				}
		}

/// <summary>
/// When an overlap ends, an opponent that was fading out (flag 1) moves to -1 and is scheduled to
/// fade back in. The coroutine runs on this object, not on the opponent.
/// </summary>
private void OnTriggerExit(Collider other)  {
		
			if (this.transform.tag == "Opponent" && other.tag == "Opponent") {
                 if (other.GetComponent<ReplayTrigger> ().collisionFlag == 1) {
                   other.GetComponent<ReplayTrigger> ().collisionFlag = -1;	
                   StartCoroutine(ResetOpponentTag(other.transform,other.GetComponent<ReplayTrigger> ().duration));
                                              
        		}
		}

			if (this.transform.tag == "Player" && other.tag == "Opponent") {
				if (other.GetComponent<ReplayTrigger> ().collisionFlag == 1) {
				         other.GetComponent<ReplayTrigger> ().collisionFlag = -1;	
                         StartCoroutine(ResetOpponentTag(other.transform,other.GetComponent<ReplayTrigger> ().duration));
                }					
			}
		}	

		/// <summary>
		/// Waits the opponent's duration plus 0.5 s, 1 s with the defaults, then sets -2 and starts
		/// the fade-in. Setting -2 also ends a fade-out that is still running. The null check
		/// covers an opponent destroyed during the wait.
		/// </summary>
		private IEnumerator ResetOpponentTag(Transform opponent,float _delay)
		{
                    yield return new WaitForSeconds(_delay+0.5f);
                   if(opponent != null)
                   {
                       opponent.GetComponent<ReplayTrigger>().collisionFlag = -2;
                       opponent.GetComponent<ReplayTrigger>().HandleOppTransparent(1f);
                   }
		}
        
        /// <summary>
        /// Entry point for the fades: 1 fades in, 0 fades out, and any other value starts a
        /// coroutine that does nothing.
        /// </summary>
        public void HandleOppTransparent(float alpha)
	  {
		   StartCoroutine(HandleTransparent(alpha));
	   }
   
	   private IEnumerator HandleTransparent(float targetAlpha)
	   {
		float maxAlphaValue = 1f;
        
            // Fade in: adds 1/(duration*60) per step, 1/30 with duration 0.5, until alpha passes
            // 1. It then pins alpha at exactly 1 and frees the racer by setting collisionFlag to
            // 0. From 0.2 this takes about 25 steps, roughly 0.8 s.
            if (targetAlpha == 1f)
                {
                   while (alphaValue <= 1f)
                    {
                       alphaValue += maxAlphaValue / (duration * 60f);                
                    transparentMaterial.color = new Color(transparentMaterial.color.r, transparentMaterial.color.g, transparentMaterial.color.b, alphaValue);
                            yield return new WaitForSeconds(maxAlphaValue / (duration * 60f));
				    }
                           
                        alphaValue = 1f;
                    transparentMaterial.color = new Color(transparentMaterial.color.r, transparentMaterial.color.g, transparentMaterial.color.b, alphaValue);
                collisionFlag = 0;
            }
        
   // Fade out stops near 0.2 alpha, so the racer stays faintly visible. From 1 this takes about 24
   // steps of 1/30 s, and it ends early once ResetOpponentTag has set collisionFlag to -2.
   if  (targetAlpha == 0f)
            {            
	            while (alphaValue > 0.2f)
            {
                alphaValue -= maxAlphaValue / (duration * 60f);
                transparentMaterial.color = new Color(transparentMaterial.color.r, transparentMaterial.color.g, transparentMaterial.color.b, alphaValue);
               yield return new WaitForSeconds(maxAlphaValue / (duration * 60f));             
			
			 if (collisionFlag == -2)
                    {                
                        break;
                    }
            }
   }
  }
    }
