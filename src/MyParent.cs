/*
 * Holds one Transform reference, settable in the Inspector, for other components to read.
 */
using UnityEngine;

class MyParent : MonoBehaviour {
    public Transform myParent;
}
