/*
 * Handles pickups for the collider it sits on. A Coin-tagged hit disables the coin's capsule
 * collider, retags the coin so it cannot count twice, raises the coin counters and plays a sound.
 * The coin then flies toward the top of the screen and is destroyed. A World-tagged hit marks the
 * bike as crashed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CoinManager : MonoBehaviour
{
	public int CoinScore;

	int coinCounter = 50;

	private Vector3 targetPosition;



	void Start()
	{
		// The screen target sits on the top edge with x left at 0. The z of 4 is the distance in
		// front of the camera used by ScreenToWorldPoint.
		targetPosition.y = Screen.height;
		targetPosition.z = 4;
	}


	void OnTriggerEnter(Collider Other)
	{		
		
		if (Other.GetComponent<Collider>().tag =="Coin")
		{			
			coinCounter++;
			StartCoroutine(CoinAnimation(2f, Other.transform));
			
			Other.GetComponent<CapsuleCollider>().enabled = false;
			SoundManger.instance.CoinSound();
			GamePlayUIManager.coinsCollected++;
			GamePlayUIManager.totalCoinscollected++;
			Other.GetComponent<Collider>().tag = "ignore";			
		}

		if (Other.GetComponent<Collider>().tag == "World"){						
			BikeController.crash = true;							
		}

		
	}	
	
	
	IEnumerator CoinAnimation(float rate, Transform coin) //coin being destroed implementaion
	{
		float speed = 0.0f;

		while (speed < 1f)
		{
			// With rate 2 the loop lasts about half a second. Each step lerps from the coin's
			// current spot, so it closes in faster as speed grows.
			speed += Time.deltaTime * rate;
			
				if (coin != null)
				{
					coin.transform.position = Vector3.Lerp(coin.transform.position, Camera.main.ScreenToWorldPoint(targetPosition), speed);
					coin.transform.localScale = Vector3.Lerp(coin.transform.localScale, new Vector3(0.1f, 0.1f, 0.1f), speed);
				}
	
			yield return 0;
		}
		if (coin != null)
			Destroy(coin.gameObject);
	}
}
