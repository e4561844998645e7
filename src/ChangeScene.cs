/*
 * Loads build scene 0 on nextScene and counts the calls in a static counter.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {

    string[] sceneNamesArray = new string[3]
    {"AppPromoScene","New Scene","New Scene 1" };
    static int sceneNumber = 5;

    public void nextScene()
    {
        Application.LoadLevel(0);
        sceneNumber++;
    }
}
