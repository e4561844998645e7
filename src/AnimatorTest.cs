/*
 * Pins the four limbs of a humanoid Animator to scene transforms. Unity calls OnAnimatorIK during
 * the IK pass of any layer that has IK Pass enabled. Each call targets every hand and foot at its
 * transform's position.
 */
using UnityEngine;

public class AnimatorTest : MonoBehaviour {

	public Animator thisAnimator;

	public Transform hipsPos;
	public Transform rightHandPos;
	public Transform rightFootPos;
	public Transform leftHandPos;
	public Transform leftFootPos;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnAnimatorIK (int layerIndex)
	{
	{
		// A weight of 1 makes each goal fully override the animated limb position. The four limb
		// transforms must all be assigned.
		thisAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand,1);
			thisAnimator.SetIKPosition(AvatarIKGoal.RightHand,rightHandPos.position);

			thisAnimator.SetIKPositionWeight(AvatarIKGoal.RightFoot,1);
			thisAnimator.SetIKPosition(AvatarIKGoal.RightFoot,rightFootPos.position);

			thisAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand,1);
			thisAnimator.SetIKPosition(AvatarIKGoal.LeftHand,leftHandPos.position);

			thisAnimator.SetIKPositionWeight(AvatarIKGoal.LeftFoot,1);
			thisAnimator.SetIKPosition(AvatarIKGoal.LeftFoot,leftFootPos.position);

			thisAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand,1);
			thisAnimator.SetIKPosition(AvatarIKGoal.RightHand,rightHandPos.position);
		}
	}
}
