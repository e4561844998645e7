/*
 * On any collision, sets this object's Animator "IsDown" flag to true.
 */
using UnityEngine;

public class ContainerAnimation : MonoBehaviour
{

    private void OnCollisionEnter(Collision collision)
    {
        transform.GetComponent<Animator>().SetBool("IsDown", true);
    }
}
