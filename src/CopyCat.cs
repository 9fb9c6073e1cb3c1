using UnityEngine;

/// <summary>
/// Copies only the target's world rotation. Position is left untouched.
/// </summary>
public class CopyCat : MonoBehaviour {


	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// check for target non-null
		if(target) {
			transform.rotation = target.transform.rotation;
		}
	}
}
