using UnityEngine;

public class DonotDestroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Keeps this object across scene loads, starting from its first frame.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
