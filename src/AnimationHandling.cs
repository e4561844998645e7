/*
 * Drives a rider's legacy Animation clips from BikeController each frame. Start sets up the
 * optional LEFT and RIGHT lean clips and a looping RIDING clip. Update ramps RIDING's speed toward
 * ±3 while accelerate or brake is held; otherwise it resets the ramp and plays at ±0.5 by travel
 * direction. Unless crashed, it also maps the steering input onto the lean poses.
 */
using UnityEngine;

public class AnimationHandling : MonoBehaviour {

	private Animation anim;
	public bool ridingAnimation = true;
	public bool leftRightAnimation;
	private AnimationState leanLeft;
	private AnimationState leanRight;
	float forwardSteer;
	float inputSteer;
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
	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animation>();
		
		if (leftRightAnimation)
				{
			// Layer 10 sits above the default layer, so the lean poses blend over RIDING.
			// ClampForever holds each pose at its set normalizedTime instead of looping.
			leanLeft = anim["LEFT"];
			leanRight = anim["RIGHT"];
			leanLeft.layer = 10;
			leanRight.layer = 10;
			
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
		// The Animation must contain a RIDING clip; STANDING is optional and is only played if
		// present.
		anim["RIDING"].speed = initialAnimSpeed;
		anim["RIDING"].wrapMode = WrapMode.Loop;
		
		if(anim["STANDING"]!=null)
		anim.Play("STANDING");
	}
	void FixedUpdate()
		{
	
		}
	void Update () {
		if (!BikeController.crashed) {
						// During a player replay the live input is skipped, so inputSteer keeps
						// its last value or whatever SetInputSteer supplies.
						if (!RecordingManager.instance.isPlayerReplaying)
		{
						inputSteer = BikeController.instance.inputXValue;
		}
						if (ridingAnimation) {
			
			if(BikeController.instance.accelerate)
			{
				anim.CrossFade("RIDING");
				// A zero ramp value means the ramp is restarting, so the base speed is forced
				// positive.
				if(forwardAnimValue==0)
				{
					animationSpeed = initialAnimSpeed>=0f?initialAnimSpeed:-1f*initialAnimSpeed;
				}
				if(animationSpeed+forwardAnimValue<MAX_ANIMATION_SPEED)
				{
					// The timer grows by four per second, so about every quarter second it passes
					// 1, adds 0.1 and restarts. For example, 0.5 reaches the 3.0 cap after about
					// 25 steps, roughly six seconds.
					forwardAnimTime +=Time.deltaTime*timeAccel;
					if(forwardAnimTime>=1f && (int)forwardAnimTime%1==0)
					{
						forwardAnimValue+=accel;
						forwardAnimTime = 0;
					}
					if(animationSpeed+forwardAnimValue>=MAX_ANIMATION_SPEED)
					{
						anim["RIDING"].speed = MAX_ANIMATION_SPEED;
					}
					else
					{
						anim["RIDING"].speed  = animationSpeed+forwardAnimValue;
					}
				}
			}
			else if(BikeController.instance.brake)
			{
				anim.CrossFade("RIDING");
				if(backwardAnimValue == 0)
				{
					animationSpeed = -initialAnimSpeed;
				}
				// This mirrors the forward ramp: speed starts at -0.5 and falls by 0.1 per step
				// until it is clamped at -3, which plays RIDING backwards.
				if(animationSpeed+backwardAnimValue>-MAX_ANIMATION_SPEED)
				{
					backwardAnimTime +=Time.deltaTime*timeAccel;
					if(backwardAnimTime>=1f && (int)backwardAnimTime%1==0)
					{
						backwardAnimValue-=accel;
						backwardAnimTime = 0;
					}
					if(animationSpeed+backwardAnimValue<=-MAX_ANIMATION_SPEED)
					{
						anim["RIDING"].speed = -MAX_ANIMATION_SPEED;
					}
					else
					{
						anim["RIDING"].speed  = animationSpeed+backwardAnimValue;
					}
				}
			}
			else
			{
				// The sign of the bike's local x velocity picks the direction; at exactly zero the
				// previous speed is kept. Clearing the ramp makes the next press start again from
				// 0.5.
				if(BikeController.instance.localVel.x>0f)
				{
					animationSpeed = initialAnimSpeed>=0f?initialAnimSpeed:-1f*initialAnimSpeed;
				}
				else if(BikeController.instance.localVel.x<0f)
				{
					animationSpeed = -initialAnimSpeed;
				}
				forwardAnimTime = 0;
				backwardAnimTime = 0;
				forwardAnimValue = 0;
				backwardAnimValue = 0;
				anim["RIDING"].speed  = animationSpeed;
				
				if(!anim.IsPlaying("RIDING"))
				anim.Play("RIDING");
			}
						}

						if (leftRightAnimation) {
				
				Mathf.Lerp (0f, inputSteer, Time.deltaTime * 60f);
			
					leanLeft.normalizedTime = -inputSteer;
			 
					leanRight.normalizedTime = inputSteer;
								}
				} else {
		
						if (ridingAnimation) {
				forwardAnimTime = 0;
				backwardAnimTime = 0;
				forwardAnimValue = 0;
				backwardAnimValue = 0;
				if(BikeController.instance.localVel.x>0f)
				{
					animationSpeed = initialAnimSpeed>=0f?initialAnimSpeed:-1f*initialAnimSpeed;
				}
				else if(BikeController.instance.localVel.x<0f)
				{
					animationSpeed = -initialAnimSpeed;
				}
				anim["RIDING"].speed  = animationSpeed;
								if (!anim.IsPlaying ("RIDING")) {
										anim.Play ("RIDING");

								}
						}
				}
	}
	public void SetInputSteer (float animValue)
		{
		inputSteer = animValue;
		}

}
