/*
 * On any collision with this object, sets "IsUp" on another assigned container's Animator.
 */
using UnityEngine;

public class ContainerRotateUp : MonoBehaviour
{
    public GameObject ContainerToRotate;

    private void OnCollisionEnter(Collision collision)
    {
        ContainerToRotate.transform.GetComponent<Animator>().SetBool("IsUp", true);
    }
}
