using UnityEngine;

/// <summary>
/// Plays the ramp animation once; rampDown needs an Animation component.
/// </summary>
public class RampDownAnimatorControl : MonoBehaviour
{
    public GameObject rampDown;
    int count;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Only the first contact of either kind plays the animation; later trigger or collision
        // hits just raise the count.
        if(count == 0)
        {
            rampDown.transform.GetComponent<Animation>().Play();
        }
        count++;
    }

    private void OnCollisionEnter(Collision colision)
    {
        if (count == 0)
        {
            rampDown.transform.GetComponent<Animation>().Play();
        }
        count++;
    }
}
