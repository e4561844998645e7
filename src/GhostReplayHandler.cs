using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The loaded replays. GhostTool's Update calls Tick, so each playing replay moves its ghosts
/// every frame and is finished after its last sample.
/// </summary>
public static class GhostReplayHandler {

	public static List<GhostReplayContainer> recordedObjects = new List<GhostReplayContainer>();
	static int lastID;

	/// <summary>
	/// Makes one inactive ghost per recorded target (a MeshRenderer, a trigger collider and a
	/// kinematic Rigidbody, so the level's triggers see it) and returns the replay's unique id.
	/// </summary>
	public static string Add (GhostReplayContainer _container) {
		lastID++;
		_container.uniqueID = _container.name + "#" + lastID;
		for (int i = 0; i < _container.replayCollection.Count; i++) {
			GhostReplayStruct ghost = _container.replayCollection[i];
			ghost.ghostObject = new GameObject (_container.name + "_ghost" + i);
			ghost.ghostObject.AddComponent<MeshRenderer> ();
			ghost.ghostObject.AddComponent<BoxCollider> ().isTrigger = true;
			ghost.ghostObject.AddComponent<Rigidbody> ().isKinematic = true;
			if (ghost.positions.Length > 0) {
				ghost.ghostObject.transform.position = ghost.positions[0];
				ghost.ghostObject.transform.rotation = ghost.rotations[0];
			}
			ghost.ghostObject.SetActive (false);
		}
		recordedObjects.Add (_container);
		return _container.uniqueID;
	}

	public static void Tick () {
		foreach (GhostReplayContainer container in recordedObjects.ToArray ()) {
			if (container.replay && container.Play (Time.time - container.replayCollection[0].started)) {
				// Only a replay that ran to its end says so; a stopped one just goes.
				Finished (recordedObjects.IndexOf (container));
				if (RecordingManager.instance != null) {
					if (container.name == RecordingManager.instance.playerFileName)
						RecordingManager.instance.PlrReplayFinished ();
					else
						RecordingManager.instance.OppReplayFinished (container.name);
				}
			}
		}
	}

	/// <summary>
	/// Removes the replay at index with its ghosts and raises GhostTool.isFinished(id).
	/// </summary>
	public static void Finished (int index) {
		GhostReplayContainer container = recordedObjects[index];
		container.replay = false;
		foreach (GhostReplayStruct ghost in container.replayCollection)
			Object.Destroy (ghost.ghostObject);
		recordedObjects.RemoveAt (index);
		GhostTool.isFinished (container.uniqueID);
	}
}

/// <summary>
/// One loaded run: the sample times with the crash flag and lean of each, and one struct per
/// recorded target. Its slot in ReplayComponents is 0 for the player's file and n for Level_N_n.
/// </summary>
public class GhostReplayContainer {

	public string name;
	public string uniqueID;
	public float finishedTime;
	public bool replay;
	public List<GhostReplayStruct> replayCollection = new List<GhostReplayStruct>();
	public float[] times;
	public bool[] crashed;
	public float[] lean;
	int sample;

	public GhostReplayContainer () {
	}

	public GhostReplayContainer (GhostReplayContainer _source) {
		name = _source.name;
		finishedTime = _source.finishedTime;
		times = _source.times;
		crashed = _source.crashed;
		lean = _source.lean;
		foreach (GhostReplayStruct ghost in _source.replayCollection)
			replayCollection.Add (new GhostReplayStruct (ghost.positions, ghost.rotations));
	}

	/// <summary>
	/// Puts the ghosts at the pose of time t, between the two samples around it, and returns true
	/// once t has passed the last sample.
	/// </summary>
	public bool Play (float t) {
		int last = times.Length - 1;
		if (last < 1 || t >= times[last])
			return true;
		while (sample < last - 1 && times[sample + 1] <= t)
			sample++;
		float span = times[sample + 1] - times[sample];
		float f = span > 0f ? Mathf.Clamp01 ((t - times[sample]) / span) : 1f;
		foreach (GhostReplayStruct ghost in replayCollection) {
			ghost.ghostObject.transform.position = Vector3.Lerp (ghost.positions[sample], ghost.positions[sample + 1], f);
			ghost.ghostObject.transform.rotation = Quaternion.Slerp (ghost.rotations[sample], ghost.rotations[sample + 1], f);
		}
		if (ReplayComponents.crashedState != null) {
			int slot = name.StartsWith ("Level_") ? name[name.Length - 1] - '0' : 0;
			ReplayComponents.crashedState[slot] = crashed[sample] ? 1 : 0;
			ReplayComponents.leanUpDownValues[slot] = Mathf.Lerp (lean[sample], lean[sample + 1], f);
		}
		return false;
	}
}

/// <summary>
/// One recorded target of a replay and its ghost. started is when it began playing, moved on by
/// GhostTool.resumeReplaying past any pause; paused is when it was last paused.
/// </summary>
public class GhostReplayStruct {

	public GameObject ghostObject;
	public float started;
	public float paused;
	public Vector3[] positions;
	public Quaternion[] rotations;

	public GhostReplayStruct (Vector3[] _positions, Quaternion[] _rotations) {
		positions = _positions;
		rotations = _rotations;
	}

	public void ActivateGhostObject (bool _active) {
		if (_active)
			started = Time.time;
		ghostObject.SetActive (_active);
	}
}
