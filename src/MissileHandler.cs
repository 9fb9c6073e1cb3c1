using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fires where targets explode. Each puts itself out (Fire); cleanUp removes them.
/// </summary>
public class MissileHandler {

	private static List<GameObject> fires = new List<GameObject>();

	public static void fireAt (Vector3 inPosition) {
		GameObject fire = (GameObject)GameObject.Instantiate(Resources.Load("fire", typeof(GameObject)));
		fire.transform.position = inPosition;
		fires.Add(fire);
	}

	public static void cleanUp () {
		foreach (GameObject fire in fires) {
			if (fire != null) {
				GameObject.Destroy(fire);
			}
		}
		fires.Clear();
	}
}
