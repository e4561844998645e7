/*
 * Replaces any existing object named "MainParent": Awake destroys it, then Start instantiates a
 * fresh copy of the assigned prefab.
 */
using UnityEngine;

public class Initializer : MonoBehaviour
{
    public GameObject mainParent;

    private void Awake()
    {
        if (GameObject.Find("MainParent"))
        {
            Destroy(GameObject.Find("MainParent").gameObject);
        }
    }
    void Start()
    {
        GameObject target = Instantiate(mainParent);
        // Renaming drops Unity's "(Clone)" suffix, so a later Find("MainParent") matches this
        // instance.
        target.name = "MainParent";
        
    }

    // Update is called once per frame

    void Update()
    {
        
    }
}
