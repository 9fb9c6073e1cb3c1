using UnityEngine;

/// <summary>
/// A line of text on its object's TextMesh.
/// </summary>
public class MooSubText : MonoBehaviour {

	public string text {
		get {
			return GetComponent<TextMesh>().text;
		}
		set {
			GetComponent<TextMesh>().text = value;
		}
	}
}
