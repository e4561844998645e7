/*
 * Keeps this object 6 units along x from the assigned bike every frame, turned 35 degrees about y
 * from the start.
 */
using UnityEngine;

public class BikePos : MonoBehaviour {

	public Transform bike;
	public static BikePos instance;

	void Awake ()
	{
		instance = this;
	}

	void Start()
	{
		transform.rotation=Quaternion.Euler(new Vector3(0,35,0));
	}
	// Update is called once per frame
	void Update () {
		if (bike != null) {
			transform.position = bike.position + new Vector3 (6 ,0,0);
		}
	}
}
