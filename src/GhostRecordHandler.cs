using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The recordings in progress. GhostTool's FixedUpdate calls Tick, so each one takes a sample
/// every fixed step.
/// </summary>
public static class GhostRecordHandler {

	public static List<GhostRecordContainer> trackedObjects = new List<GhostRecordContainer>();

	public static void Tick () {
		foreach (GhostRecordContainer container in trackedObjects)
			container.Sample ();
	}
}

/// <summary>
/// One named recording. Each sample holds the time since startedTime, the live bike's crash flag
/// and lean, and the world pose of every target. The last target is the vehicle body.
/// </summary>
public class GhostRecordContainer {

	public string name;
	public float startedTime;
	public float finishedTime;
	public List<GhostRecordStruct> records = new List<GhostRecordStruct>();
	public List<float> times = new List<float>();
	public List<bool> crashed = new List<bool>();
	public List<float> lean = new List<float>();

	public GhostRecordContainer (string _name, int _capacity, float _startTime, Ghostable[] _targets) {
		name = _name;
		startedTime = _startTime;
		foreach (Ghostable target in _targets)
			records.Add (new GhostRecordStruct (_name, _capacity, _startTime, target));
	}

	public GhostRecordContainer (GhostRecordStruct _record) {
		name = _record.name;
		startedTime = _record.startedTime;
		records.Add (_record);
	}

	public void Sample () {
		// A body destroyed with its scene ends the sampling; what was taken stays.
		if (!records[records.Count - 1].target)
			return;
		times.Add (Time.fixedTime - startedTime);
		crashed.Add (BikeController.crashed);
		lean.Add (BikeController.instance != null ? BikeController.instance.inputXValue : 0f);
		foreach (GhostRecordStruct record in records) {
			record.positions.Add (record.target.transform.position);
			record.rotations.Add (record.target.transform.rotation);
		}
	}
}

/// <summary>
/// The samples of one target. The statics hold the x distance the last loaded replay of the
/// player and of each rival covers; TrackTarget scales its progress bars by them.
/// </summary>
public class GhostRecordStruct {

	public static float plrDistCoveredAfterReplaying;
	public static float opp1_DistCoveredAfterReplaying;
	public static float opp2_DistCoveredAfterReplaying;
	public static float opp3_DistCoveredAfterReplaying;

	public string name;
	public float startedTime;
	public Ghostable target;
	public List<Vector3> positions;
	public List<Quaternion> rotations;

	public GhostRecordStruct (string _name, int _capacity, float _startTime, Ghostable _target) {
		name = _name;
		startedTime = _startTime;
		target = _target;
		positions = new List<Vector3>(_capacity);
		rotations = new List<Quaternion>(_capacity);
	}
}
