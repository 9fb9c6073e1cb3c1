using UnityEngine;

/// <summary>
/// The current level's area points, found by name when the level loads.
/// </summary>
public class AirportManager : MonoBehaviour {

	public static GameObject currentStartPoint;
	public static GameObject currentEndPoint;
	public static GameObject currentMidPoint;
	public static GameObject currentWindPoint;
}
