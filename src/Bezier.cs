using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A cubic curve, as the missiles fly them, and an angle helper.
/// </summary>
public class Bezier {

	// the curves made since the last clear
	private static List<Bezier> beziers = new List<Bezier>();

	private Vector3 p0, p1, p2, p3;

	public Bezier (Vector3 inStart, Vector3 inStartHandle, Vector3 inEndHandle, Vector3 inEnd) {
		p0 = inStart;
		p1 = inStartHandle;
		p2 = inEndHandle;
		p3 = inEnd;
		beziers.Add(this);
	}

	public Vector3 pointAt (float t) {
		float u = 1f - t;
		return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
	}

	/// <summary>
	/// Brings an angle in degrees into -180..180: 270 gives -90.
	/// </summary>
	public static float fixAngle (float inAngle) {
		while (inAngle > 180f) {
			inAngle -= 360f;
		}
		while (inAngle < -180f) {
			inAngle += 360f;
		}
		return inAngle;
	}

	public static void clearBeziers () {
		beziers.Clear();
	}
}
