using UnityEngine;

public class CoinsInstantiate : MonoBehaviour {
	
	public Transform coinPrefab;

	private int count;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Pressing C spawns a coin at the rear wheel. count tracks how many were spawned.
		if(Input.GetKeyDown("c")){

			Instantiate(coinPrefab,BikeController.instance.rearWheel.transform.position,coinPrefab.localRotation);
			count = count + 1;
		}

		print ("coins" + " " + count);
	}
}
