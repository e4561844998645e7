/*
 * Plays lean poses for one replay rider from recorded data. Start sets up the optional LEFT and
 * RIGHT clips on layer 11 and loops RIDING. It also skins each mesh of the parent's
 * FollowBodyInReplay with a texture chosen by characterNumber. LateUpdate copies this rider's
 * entry of ReplayComponents.leanUpDownValues into the lean clips' normalizedTime.
 */
using UnityEngine;

public class AnimationHandlingReplay : MonoBehaviour {
	
	private Animation anim;
	public bool ridingAnimation = true;
	public bool leftRightAnimation;
	private AnimationState leanLeft;
	private AnimationState leanRight;
	float forwardSteer;
	public float inputSteer;
	float duration;
	float forwardAnimTime;
	float backwardAnimTime;
	float forwardAnimValue;
	float backwardAnimValue;
	
	float animationSpeed;
	int dir;
	float initialAnimSpeed;
	float MAX_ANIMATION_SPEED;
	float accel;
	float timeAccel;
	Vector3 localVel;
	/// <summary>
	/// ReplayComponents sets this right after instantiation, before Start runs. Value 0 is the
	/// player and 1 to 3 are opponents, indexing the four-entry static arrays.
	/// </summary>
	public int characterNumber;
	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animation>();
		
		if (leftRightAnimation)
		{
			leanLeft = anim["LEFT"];
			leanRight = anim["RIGHT"];
			leanLeft.layer = 11;
			leanRight.layer = 11;
			
			leanLeft.blendMode=AnimationBlendMode.Blend;
			leanRight.blendMode=AnimationBlendMode.Blend;
			leanLeft.wrapMode = WrapMode.ClampForever;
			leanRight.wrapMode = WrapMode.ClampForever;
			
			leanRight.enabled = true;
			leanLeft.enabled = true;
			
			leanRight.weight = 10f;
			
			leanLeft.weight = 10f;
		}
		MAX_ANIMATION_SPEED = 3f;
		initialAnimSpeed = 0.5f;
		accel = 0.1f;
		timeAccel = 4f;
		animationSpeed = initialAnimSpeed;
		anim["RIDING"].speed = initialAnimSpeed;
		anim["RIDING"].wrapMode = WrapMode.Loop;
		
		if(anim["STANDING"]!=null)
			anim.Play("STANDING");

				// Requires the parent object to carry FollowBodyInReplay.
				for(int i = 0;i < transform.parent.GetComponent<FollowBodyInReplay>().characterMeshes.Length ; i++)
				{
				// The player's skin follows the selected bike index, while opponent n uses texture
				// n-1.
				if(characterNumber == 0)
				transform.parent.GetComponent<FollowBodyInReplay>().characterMeshes[i].GetComponent<Renderer>().material.mainTexture = ReplayComponents.instance.plrCharacterTextures[BikeSelection.selectedItem];
				else
				transform.parent.GetComponent<FollowBodyInReplay>().characterMeshes[i].GetComponent<Renderer>().material.mainTexture = ReplayComponents.instance.oppCharacterTextures[characterNumber-1];
				}
	}
	void FixedUpdate()
	{
		
	}
	void LateUpdate () {

		inputSteer = ReplayComponents.leanUpDownValues [characterNumber];
		
				Mathf.Lerp (0f, inputSteer, Time.deltaTime * 60f);
				
		
			// The lean states exist only when leftRightAnimation set them up in Start.
			if (leftRightAnimation)
			{
				leanLeft.normalizedTime = -inputSteer;
			 
					leanRight.normalizedTime = inputSteer;
			}
	}

}
