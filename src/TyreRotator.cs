using UnityEngine;

public class TyreRotator : MonoBehaviour
{
    public int speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns speed degrees per frame around the object's forward axis, so the spin rate depends
        // on frame rate.
        transform.Rotate(transform.forward * speed, Space.World);
    }
}
