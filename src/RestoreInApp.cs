using UnityEngine;

public class RestoreInApp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Only logs the request; no purchase state is changed here.
    /// </summary>
    public void onRestorePurchses()
    {
        print("Restore Request...");
    }
}
