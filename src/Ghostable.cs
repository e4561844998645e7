using UnityEngine;

/// <summary>
/// Marks an object whose world pose a ghost recording keeps. A skinned target brings its bones
/// along; a bone is never recorded on its own.
/// </summary>
public class Ghostable : MonoBehaviour {

	public bool isBone;
	public bool isSkinned;
	public Ghostable[] bones;

	public int boneCount {
		get { return bones.Length; }
	}
}
