/*
 * Keeps references to the house's hinged doors and water objects and lets static methods open or
 * close them by setting fixed angles. A door is closed at 0 degrees, and the water is shown by
 * switching its objects on. The first instance to start becomes self, and each openDoor_ method
 * and enableWater reads self without a null check. Only resetDoors and openAll check it, logging
 * instead of throwing.
 */
using UnityEngine;

public class DoorManager : MonoBehaviour {
	
	/// <summary>
	/// The first DoorManager to run Start claims this, and later ones log an error and leave it
	/// unchanged.
	/// </summary>
	public static DoorManager self;
	
	public GameObject door_bedroom;
	public GameObject door_bathroom;
	public GameObject door_cupboard;
	public GameObject door_downstairs;
	
	public GameObject door_cupboards_topfront_left;
	public GameObject door_cupboards_topfront_right;
	public GameObject door_cupboards_topback_left;
	public GameObject door_cupboards_topback_right;
	
	public GameObject door_cupboards_bottomfront_left;
	public GameObject door_cupboards_bottomfront_middle;
	public GameObject door_cupboards_bottomfront_right;
	public GameObject door_cupboards_bottomback_left;
	public GameObject door_cupboards_bottomback_middle;
	public GameObject door_cupboards_bottomback_right;
	
	public GameObject water_top;
	public GameObject water_bottom;
	

	// Use this for initialization
	public void Start () {
		Debug.Log("doormanager starting...");
		if(self == null) {
			self = this;
		} else {
			Debug.LogError("DoorManager.Start(): Attempt to start more than one instance!");
		}
	}
	
	
	/// <summary>
	/// Closes every door group and turns the water off.
	/// </summary>
	public static void resetDoors() {
		if(self != null) {
			openDoor_Bathroom(false);
			openDoor_BottomBack(false);
			openDoor_BottomBack(false);
			openDoor_BottomFront(false);
			openDoor_Cupboard(false);
			openDoor_Downstairs(false);
			openDoor_Bedroom(false);
			openDoor_TopBack(false);
			openDoor_TopFront(false);
			
			enableWater(false);
		} else {
			Debug.Log("Doormanager.resetDoors(): self var is null!");
		}
	}
	
	/// <summary>
	/// Opens every door group and turns the water on.
	/// </summary>
	public static void openAll() {
		if(self != null) {
			openDoor_Bathroom(true);
			openDoor_BottomBack(true);
			openDoor_BottomBack(true);
			openDoor_BottomFront(true);
			openDoor_Cupboard(true);
			openDoor_Bedroom(true);
			openDoor_Downstairs(true);
			openDoor_TopBack(true);
			openDoor_TopFront(true);
			
			enableWater(true);
		} else {
			Debug.Log("Doormanager.openAll(): self var is null!");
		}
	}
	
	
	
	
	/// <summary>
	/// All values are degrees about the local Y axis. Opening sets each panel in the group to its
	/// own angle, and closing sets them all to 0.
	/// </summary>
	public static void openDoor_BottomFront(bool inVal) {		
		if(inVal) {
			setAngle(self.door_cupboards_bottomfront_left, 129);
			setAngle(self.door_cupboards_bottomfront_middle, -64);
			setAngle(self.door_cupboards_bottomfront_right, -100);
		} else {
			setAngle(self.door_cupboards_bottomfront_left, 0);
			setAngle(self.door_cupboards_bottomfront_middle, 0);
			setAngle(self.door_cupboards_bottomfront_right, 0);
		}
	}
	
	public static void openDoor_BottomBack(bool inVal) {
		if(inVal) {
			setAngle(self.door_cupboards_bottomback_left, 12);
			setAngle(self.door_cupboards_bottomback_middle, 12);
			setAngle(self.door_cupboards_bottomback_right, -11);
		} else {
			setAngle(self.door_cupboards_bottomback_left, 0);
			setAngle(self.door_cupboards_bottomback_middle, 0);
			setAngle(self.door_cupboards_bottomback_right, 0);
		}
	}
	
	public static void openDoor_TopFront(bool inVal) {
		if(inVal) {
			setAngle(self.door_cupboards_topfront_left, 123);
			setAngle(self.door_cupboards_topfront_right, -106);
		} else {
			setAngle(self.door_cupboards_topfront_left, 0);
			setAngle(self.door_cupboards_topfront_right, 0);
		}
	}
	
	public static void openDoor_TopBack(bool inVal) {
		if(inVal) {
			setAngle(self.door_cupboards_topback_left, 106);
			setAngle(self.door_cupboards_topback_right, -123);
		} else {
			setAngle(self.door_cupboards_topback_left, 0);
			setAngle(self.door_cupboards_topback_right, 0);
		}
	}
	
	public static void openDoor_Bedroom(bool inVal) {
		if(inVal) {
			setAngle (self.door_bedroom, 90);
		} else {
			setAngle(self.door_bedroom, 0);
		}
	}
	
	public static void openDoor_Bathroom(bool inVal) {
		if(inVal) {
			// Unity treats 288 the same as -72 degrees here.
			setAngle(self.door_bathroom, 288);
		} else {
			setAngle(self.door_bathroom, 0);
		}
	}
	
	public static void openDoor_Cupboard(bool inVal) {
		if(inVal) {
			setAngle(self.door_cupboard, 240);
		} else {
			setAngle(self.door_cupboard, 0);
		}
	}
	
	public static void openDoor_Downstairs(bool inVal) {
		if(inVal) {
			setAngle(self.door_downstairs, 84);
		} else {
			setAngle(self.door_downstairs, 0);
		}
	}
	
	public static void enableWater(bool inVal) {
		if(inVal) {
			setEnabled(self.water_top, true);
			setEnabled(self.water_bottom, true);
		} else {
			setEnabled(self.water_top, false);
			setEnabled(self.water_bottom, false);
		}
	}
	
	
	
	// scary function!!!  messes with angles
	public static void setAngle(GameObject inObject, float inAngle) {
		// This replaces the whole local rotation, so any X or Z tilt set in the scene is lost.
		inObject.transform.localEulerAngles = new Vector3(0, inAngle, 0);
	}
	
	public static void setEnabled(GameObject inObject, bool inEnabled) {
		// Showing and hiding is done with SetActive.
		inObject.gameObject.SetActive(inEnabled);
	}
}
