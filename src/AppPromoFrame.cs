using UnityEngine;

/// <summary>
/// Marker component for one banner slot; lookups use its game object.
/// </summary>
public class AppPromoFrame : MonoBehaviour
{
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
