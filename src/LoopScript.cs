using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hoop. Flying through it hides its ring, once; reset shows every ring again.
/// </summary>
public class LoopScript : MonoBehaviour {

	private static List<LoopScript> hoops = new List<LoopScript>();

	public GameObject ring;
	public bool flownThrough = false;

	void Start () {
		hoops.Add(this);
	}

	public void planeContact () {
		if (!flownThrough) {
			flownThrough = true;
			ring.SetActive(false);
		}
	}

	public static void reset () {
		hoops.RemoveAll(h => h == null);
		foreach (LoopScript hoop in hoops) {
			hoop.flownThrough = false;
			hoop.ring.SetActive(true);
		}
	}
}
