using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Winning is raised by BodyTrigger when it enters a Finish-tagged trigger.
/// </summary>
public class FinishLine : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}



	void OnTriggerEnter(Collider Other)
	{

		if (Other.CompareTag("Bike"))
		{

		}

	}
}
