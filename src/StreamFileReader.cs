using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Brings a ghost file where GhostDataHandler.LoadGhost reads it, the way a phone must: shipped
/// data is read through WWW from Application.streamingAssetsPath and staged into
/// Application.persistentDataPath; the player's own file is there already. OnCompletedFileStream
/// is raised only for a file that is there.
/// </summary>
public class StreamFileReader : MonoBehaviour {

	public static StreamFileReader instance;
	public delegate void CompletedFileStream(string name);
	public static event CompletedFileStream OnCompletedFileStream;
	List<string> stagedFiles = new List<string>();

	void Awake () {
		instance = this;
	}

	public IEnumerator ReadInfo (string _name) {
		string path = Path.Combine (Application.persistentDataPath, _name);
		if (!File.Exists (path)) {
			WWW www = new WWW ("file://" + Application.streamingAssetsPath + "/" + _name);
			yield return www;
			if (!string.IsNullOrEmpty (www.error))
				yield break;
			File.WriteAllBytes (path, www.bytes);
			stagedFiles.Add (path);
		}
		if (OnCompletedFileStream != null)
			OnCompletedFileStream (_name);
	}

	/// <summary>
	/// Removes the files this reader staged, never the player's own.
	/// </summary>
	public void DeleteAllFiles () {
		foreach (string path in stagedFiles)
			File.Delete (path);
		stagedFiles.Clear ();
	}
}
