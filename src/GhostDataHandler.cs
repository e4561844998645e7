using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Keeps stopped recordings in a cache and reads and writes ghost files under
/// Application.persistentDataPath. A file is text: a head line "finishedTime startedTime targets",
/// then one line per sample "time crashed(0/1) lean" followed by "px py pz rx ry rz rw" for each
/// target, the vehicle body last.
/// </summary>
public static class GhostDataHandler {

	public static Dictionary<string, GhostRecordContainer> SaveCache = new Dictionary<string, GhostRecordContainer>();
	// The background saves not yet reported, by name: Tick reports each finished one on the frame
	// loop, and a load of a name waits for its save.
	static Dictionary<string, Task> pendingSaves = new Dictionary<string, Task>();

	/// <summary>
	/// Starts a new game session empty.
	/// </summary>
	public static void Init () {
		GhostRecordHandler.trackedObjects.Clear ();
		GhostReplayHandler.recordedObjects.Clear ();
		SaveCache.Clear ();
	}

	public static void AddToCache (string _name, GhostRecordContainer _container) {
		SaveCache[_name] = _container;
	}

	public static bool IsCached (string _name) {
		return SaveCache.ContainsKey (_name);
	}

	public static void SaveGhost (string _name, GhostRecordContainer _container) {
		File.WriteAllText (PathOf (_name), Encode (_container));
		GhostTool.isSaved (_name);
	}

	/// <summary>
	/// Writes on a worker thread; GhostTool.isSaved(name) comes on the frame loop after it is done.
	/// </summary>
	public static void SaveGhostNonBlocking (string _name, GhostRecordContainer _container) {
		string path = PathOf (_name);
		string text = Encode (_container);
		pendingSaves[_name] = Task.Run (() => File.WriteAllText (path, text));
	}

	public static void Tick () {
		foreach (string name in new List<string> (pendingSaves.Keys)) {
			Task save = pendingSaves[name];
			if (!save.IsCompleted)
				continue;
			pendingSaves.Remove (name);
			if (save.Status == TaskStatus.RanToCompletion)
				GhostTool.isSaved (name);
		}
	}

	/// <summary>
	/// Waits for a background save of the name, then reads a saved or staged file (a desktop also
	/// reads the shipped data where it lies) and sets the DistCoveredAfterReplaying of its name.
	/// Returns null when there is no such file.
	/// </summary>
	public static GhostReplayContainer LoadGhost (string _name) {
		Task save;
		if (pendingSaves.TryGetValue (_name, out save))
			save.Wait ();
		string path = PathOf (_name);
		if (!File.Exists (path))
			path = Path.Combine (Application.streamingAssetsPath, _name);
		if (!File.Exists (path))
			return null;
		string[] lines = File.ReadAllLines (path);
		string[] head = lines[0].Split (' ');
		int samples = lines.Length - 1;
		int targets = int.Parse (head[2]);
		GhostReplayContainer container = new GhostReplayContainer ();
		container.name = _name;
		container.finishedTime = ToFloat (head[0]);
		container.times = new float[samples];
		container.crashed = new bool[samples];
		container.lean = new float[samples];
		for (int j = 0; j < targets; j++)
			container.replayCollection.Add (new GhostReplayStruct (new Vector3[samples], new Quaternion[samples]));
		for (int i = 0; i < samples; i++) {
			string[] v = lines[i + 1].Split (' ');
			container.times[i] = ToFloat (v[0]);
			container.crashed[i] = v[1] == "1";
			container.lean[i] = ToFloat (v[2]);
			for (int j = 0; j < targets; j++) {
				int k = 3 + 7 * j;
				container.replayCollection[j].positions[i] = new Vector3 (ToFloat (v[k]), ToFloat (v[k + 1]), ToFloat (v[k + 2]));
				container.replayCollection[j].rotations[i] = new Quaternion (ToFloat (v[k + 3]), ToFloat (v[k + 4]), ToFloat (v[k + 5]), ToFloat (v[k + 6]));
			}
		}
		Vector3[] body = container.replayCollection[targets - 1].positions;
		float distance = samples > 0 ? body[samples - 1].x - body[0].x : 0f;
		if (!_name.StartsWith ("Level_"))
			GhostRecordStruct.plrDistCoveredAfterReplaying = distance;
		else if (_name.EndsWith ("1"))
			GhostRecordStruct.opp1_DistCoveredAfterReplaying = distance;
		else if (_name.EndsWith ("2"))
			GhostRecordStruct.opp2_DistCoveredAfterReplaying = distance;
		else if (_name.EndsWith ("3"))
			GhostRecordStruct.opp3_DistCoveredAfterReplaying = distance;
		return container;
	}

	public static void DeleteSavedReplay (string _name) {
		File.Delete (PathOf (_name));
	}

	public static bool CheckIfExists (string _name) {
		return File.Exists (PathOf (_name));
	}

	public static byte[] ShareReplay (string _name) {
		return File.ReadAllBytes (PathOf (_name));
	}

	public static void ReceiveReplay (string _name, byte[] _data) {
		File.WriteAllBytes (PathOf (_name), _data);
	}

	static string PathOf (string _name) {
		return Path.Combine (Application.persistentDataPath, _name);
	}

	static string Encode (GhostRecordContainer _container) {
		StringBuilder text = new StringBuilder ();
		text.Append (ToText (_container.finishedTime) + " " + ToText (_container.startedTime) + " " + _container.records.Count + "\n");
		for (int i = 0; i < _container.times.Count; i++) {
			text.Append (ToText (_container.times[i]) + (_container.crashed[i] ? " 1 " : " 0 ") + ToText (_container.lean[i]));
			foreach (GhostRecordStruct record in _container.records) {
				Vector3 p = record.positions[i];
				Quaternion q = record.rotations[i];
				foreach (float value in new float[] { p.x, p.y, p.z, q.x, q.y, q.z, q.w })
					text.Append (" " + ToText (value));
			}
			text.Append ("\n");
		}
		return text.ToString ();
	}

	static string ToText (float _value) {
		return _value.ToString (CultureInfo.InvariantCulture);
	}

	static float ToFloat (string _text) {
		return float.Parse (_text, CultureInfo.InvariantCulture);
	}
}
