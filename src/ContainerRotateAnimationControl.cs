/*
 * On any collision, sets this object's Animator "IsRotate" flag to true.
 */
using UnityEngine;

public class ContainerRotateAnimationControl : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        transform.GetComponent<Animator>().SetBool("IsRotate",true);
    }
}
