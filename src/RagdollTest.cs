/*
 * Each frame, five marker transforms' world positions are copied onto the hips, hands and feet, so
 * those body parts follow the markers.
 */
using UnityEngine;

public class RagdollTest : MonoBehaviour
{
    public Transform hips;
    public Transform rightHand;
    public Transform rightFoot;
    public Transform leftHand;
    public Transform leftFoot;

    public Transform hipsPos;
    public Transform rightHandPos;
    public Transform rightFootPos;
    public Transform leftHandPos;
    public Transform leftFootPos;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only position is copied, never rotation. Hips are set first, so if any of the other four
        // are its children, their own target positions then override the move they inherited.
        hips.position = hipsPos.position;
        rightHand.position = rightHandPos.position;
        rightFoot.position = rightFootPos.position;
        leftHand.position = leftHandPos.position;
        leftFoot.position = leftFootPos.position;
    }
}
