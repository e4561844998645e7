using UnityEngine;

public class LevelEditor : MonoBehaviour
{
    public GameObject levelNumber;
    /// <summary>
    /// Three slots, one per star.
    /// </summary>
    public GameObject[] stars = new GameObject[3];
    public GameObject levelLock;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
