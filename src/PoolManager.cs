/*
 * Hands out instances of a named resource, one list per name. A free instance comes back still
 * inactive, so the next make with that name returns it again until the caller activates it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instances of resources: an inactive instance is a free one.
/// </summary>
public class PoolManager {

	private static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

	public static GameObject make (string inName) {
		List<GameObject> pool;
		if (!pools.TryGetValue(inName, out pool)) {
			pool = new List<GameObject>();
			pools[inName] = pool;
		}
		// Destroyed instances compare equal to null in Unity, so they are dropped before the
		// search.
		pool.RemoveAll(g => g == null);
		foreach (GameObject g in pool) {
			if (!g.activeSelf) {
				return g;
			}
		}
		// With no free instance, a new copy is made and joins the pool for later reuse.
		GameObject made = (GameObject)GameObject.Instantiate(Resources.Load(inName, typeof(GameObject)));
		pool.Add(made);
		return made;
	}
}
