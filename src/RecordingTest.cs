/*
 * Test harness driven from the inspector: each public bool, once set, runs one GhostTool action on
 * the fixed name "test" and clears itself, so each action fires once. Loading logs its duration
 * measured with realtimeSinceStartup, and the target is spun by horizontal input.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordingTest : MonoBehaviour {

	public Ghostable[] targets;
	private float time = 1;
	
	Dictionary<float, float> dict = new Dictionary<float, float>();

	public Transform target;
	public bool startRecording, stopRecording, saveRecording, loadRecording, startReplaying;
	
	private string id;

	void Start () {
	}

	float targetPosX;
	float dx, dt;
	Vector3 prevAngle;

	void Update () {
		if (startRecording) {
			startRecording = false;
			GhostTool.instance.startRecording (targets, "test");
		}
		if (stopRecording) {
			stopRecording = false;
			GhostTool.instance.stopRecording ("test");
		}
		if (saveRecording) {
			saveRecording = false;
			GhostTool.instance.saveRecordingFromCache ("test", false, "test");
		}
		if (loadRecording) { 
			Debug.Log ("StartTime : " + Time.realtimeSinceStartup);
			startTime = Time.realtimeSinceStartup;
			loadRecording = false;
			id = GhostTool.instance.loadReplay ("test");
			Debug.Log ("EndTime : " + Time.realtimeSinceStartup);
			endTime = Time.realtimeSinceStartup;
			Debug.Log ("LoadTime : " + (endTime - startTime).ToString()) ;
		}
		if (startReplaying) {
			startReplaying = false;
			// Uses the id from the last load; it is null if nothing has been loaded yet.
			GhostTool.instance.startReplaying (id);
		}
		if(target != null)
		{
			// With spd 40, full input and a deltaTime of 0.02 s, the impulse torque about z is
			// -0.8.
			target.GetComponent<Rigidbody>().AddTorque(new Vector3(0,0,Input.GetAxis("Horizontal") * -spd * Time.deltaTime),ForceMode.Impulse);
			float angle = target.localEulerAngles.z;
		}
	}
	
	public float spd = 40;
	int dir;
	float startTime, endTime;
}
