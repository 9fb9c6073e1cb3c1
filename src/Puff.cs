using UnityEngine;

/// <summary>
/// A puff of dust from the "puff" resource that goes away by itself.
/// </summary>
public class Puff : MonoBehaviour {

	// fixed steps before it goes
	public int lifeSteps = 50;

	public static void makeCone (Vector3 inPosition, Vector3 inDirection) {
		GameObject puff = (GameObject)GameObject.Instantiate(Resources.Load("puff", typeof(GameObject)));
		puff.transform.position = inPosition;
		if (inDirection != Vector3.zero) {
			puff.transform.forward = inDirection;
		}
	}

	void FixedUpdate () {
		lifeSteps--;
		if (lifeSteps == 0) {
			Destroy(gameObject);
		}
	}
}
