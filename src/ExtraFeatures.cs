/*
 * Inspector switches for testing. deleteAllPrefs wipes PlayerPrefs in Awake, ahead of Start. Start
 * can then write 1 to LevelStats1 to LevelStats30 and to BikeStatus_1 to BikeStatus_10.
 */
using UnityEngine;

public class ExtraFeatures : MonoBehaviour {

	public bool deleteAllPrefs;
	public bool unlockAllLevels;
	public bool unlockVehicles;

	private int MAX_LEVEL;
	private int MAX_PLAYERS;


	//calls comes before start funtion call
	void Awake()
	{
		if(deleteAllPrefs)
		{
			PlayerPrefs.DeleteAll();
		}

	}

	void Start()
	{
		MAX_LEVEL = 30;
		MAX_PLAYERS = 10;

		if(unlockAllLevels)
		{
			for(int i=1; i<=MAX_LEVEL; i++)
			{
				PlayerPrefs.SetInt("LevelStats" + i.ToString(), 1);
			}
		}

		if(unlockVehicles)
		{
			for(int i=1; i<=MAX_PLAYERS; i++)
			{
				PlayerPrefs.SetInt("BikeStatus_"+i.ToString(),1);
			}
		}


	}

	void Update()
	{
		
			
	}

}
