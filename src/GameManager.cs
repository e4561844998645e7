using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

	public static GameManager instance;
	public GameObject oldBike;
	public GameObject[] Bike;
	private GameObject cloneBike;
	private int selectedBike;
	public bool isCheckPointCleard;
	//Golbal game object
	public  static GameObject newBikePosObj;

	// Use this for initialization
	void Awake()
	{
		instance = this;
		// Requests 60 fps as the target frame rate.
		Application.targetFrameRate = 60;
		
		// Empty object at the origin. Any checkpoint ahead of x 0 replaces it as the respawn
		// point.
		newBikePosObj = new GameObject("newBikePosObj");
	}

	void Start()
	{
		GenrateNewBike();
		// Must run after GenrateNewBike, because cloneBike is only set there.
		BikePos.instance.bike = cloneBike.transform.GetComponent<BikeController>().body.transform;			//for minimap script and arrow pointing to final position

	}
	// Update is called once per frame
	void Update()
	{

	}


	// instatite new bike after restart.
	public void GenrateNewBike()
	{
		// The chosen prefab takes the old bike's position but an identity rotation.
		cloneBike = Instantiate(Bike[BikeSelection.selectedItem], oldBike.transform.position, Quaternion.identity);
		Destroy(oldBike);
		BikeController.isControllable = true;
		// The same selectedItem index chooses the prefab and the material, so Bike and
		// playerCarMaterials must line up index for index.
		cloneBike.GetComponent<BikeController>().meshBody.GetComponent<MeshRenderer>().material = ReplayComponents.instance.playerCarMaterials[BikeSelection.selectedItem];

		// The coin total is reset on every spawn.
		GamePlayUIManager.totalCoinscollected = 0;
	}//GenrateNewBike


	public void OnApplicationPause()
	{

	}
}
