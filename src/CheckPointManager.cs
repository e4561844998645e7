using UnityEngine;

public class CheckPointManager : MonoBehaviour {

	// Use this for initialization
	public GameObject fuelStationStand;

	private int count;
	public Transform respawnPoint;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider Other){

		// Only the collider named "body trigger" counts as reaching this checkpoint.
		if (Other.GetComponent<Collider>().name == "body trigger") {

			//Golbal game manager for check point
			GameManager.instance.isCheckPointCleard= true;

			//newBikePos is global varible game object,here it is updated
			if(GameManager.newBikePosObj.transform.position.x < respawnPoint.gameObject.transform.position.x)
			{
				// Respawn only moves forward. A checkpoint at a lower x than the current respawn
				// object is ignored. This checkpoint's tag is copied onto the respawn object for
				// use when restarting.
				GameManager.newBikePosObj = respawnPoint.gameObject;

				//used in replay trigger. Name used to get position of new restart bike position, tag used to get rotation of new bike
				GameManager.newBikePosObj.tag = transform.gameObject.tag;	
			}




			}
		
	}

	void OnTriggerExit(Collider Other){
		
		// count limits the fuel-station animation to the first exit only.
		if (count == 0) {
			if (Other.GetComponent<Collider>().name == "body trigger") {
				if(fuelStationStand != null){
					
					fuelStationStand.transform.GetComponent<Animation>().Play();
				}
				count = count + 1;
				
			}
		}
		

		}
}
