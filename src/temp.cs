using UnityEngine;
using UnityEngine.UI;

public class temp : MonoBehaviour {

	private Text lbl;

	// Use this for initialization
	void Start () {
		lbl = gameObject.GetComponent<Text>();
		// Shows the name of the scene that is loaded when this label starts.
		lbl.text = Application.loadedLevelName;
	}
	void scaleTarget(){

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
