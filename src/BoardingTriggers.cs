/*
 * Marks the boarding areas of a level. Pickup and landing instances register themselves in
 * LevelScript and toggle their beacon visuals. A detector instance sets LevelScript.inPickupArea
 * or inExitArea while it overlaps colliders tagged Boarding_1 or Boarding_2. Once
 * Motorcycle_Controller.pastMidPoint turns true, each instance switches its markers a single time:
 * pickup markers hide and landing markers show.
 */
using UnityEngine;

public class BoardingTriggers : MonoBehaviour
{	
	public bool isPickupTrigger;
	public bool isLandingTrigger;
	
	public bool isDetectorTrigger;
	
	public GameObject[] beacons;
	
	
	
	private bool had_collected_everyone_last_frame = false;
	
	
	/// <summary>
	/// Without a selected level the trigger is destroyed. The landing trigger starts hidden and
	/// inactive, and an inactive object gets no FixedUpdate until it is reactivated.
	/// </summary>
	void Start()
	{
		if(LevelManager.has_selected_one_level)
		{
		
			if(isPickupTrigger)
			{
				LevelScript.pickupTrigger=gameObject;
			}
			
			if(isLandingTrigger)
			{
				LevelScript.exitTrigger=gameObject;
				
				clearBeacons();
				gameObject.SetActive(false);
			}
		}else{
			Destroy(gameObject);
		}
	}
	
	public static void cleanup()
	{
		if(LevelScript.exitTrigger!=null){Destroy(LevelScript.exitTrigger.gameObject);}
		if(LevelScript.pickupTrigger!=null){Destroy(LevelScript.pickupTrigger.gameObject);}
	}
	
	
	public void clearBeacons()
	{
		foreach (GameObject g in beacons)
		{
			g.SetActive(false);
		}
		
		if(isLandingTrigger || isPickupTrigger)
		{	
			// Children named "grid" stay visible when hiding, but showBeacons turns every child
			// back on, grid included.
			foreach (Transform obj in gameObject.transform)
			{
				if(obj.name!= "grid")
				{
					obj.gameObject.SetActive(false);
				}
			}
		}
		
		MeshRadar.enableTarget(gameObject,false);
	}
	
	public void showBeacons()
	{
		foreach (GameObject g in beacons)
		{
			g.SetActive(true);
		}
		
		if(isLandingTrigger || isPickupTrigger)
		{	
			foreach (Transform obj in gameObject.transform)
			{
				obj.gameObject.SetActive(true);
			}
		}
		
		MeshRadar.enableTarget(gameObject,true);
	}
	
	void OnTriggerExit(Collider obj)
	{
		if(isDetectorTrigger)
		{
			if(obj.gameObject.tag=="Boarding_1")
			{
				LevelScript.inPickupArea=false;
			}
			
			if(obj.gameObject.tag=="Boarding_2")
			{
				LevelScript.inExitArea=false;
			}
		}
	}
	
	
	void FixedUpdate()
	{
		if(isLandingTrigger || isPickupTrigger)
		{
			// The flag makes this one-shot, so later steps do nothing even while pastMidPoint
			// stays true.
			if(!had_collected_everyone_last_frame && Motorcycle_Controller.pastMidPoint){
				had_collected_everyone_last_frame=true;
				if(isLandingTrigger)
				{
					showBeacons();
				}
				if(isPickupTrigger)
				{
					clearBeacons();
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider obj)
	{
		if(isDetectorTrigger)
		{
			if(Motorcycle_Controller.self!=null)
			{
		
				if(obj.gameObject.tag=="Boarding_1")
				{
					LevelScript.inPickupArea=true;
					// Logs when the entered collider is not the object registered in Start, for
					// example a second trigger carrying the same tag.
					if(LevelScript.pickupTrigger!=obj.gameObject)
					{
						Debug.Log("duplicate pickup trigger");
					}
				}
				
				if(obj.gameObject.tag=="Boarding_2")
				{
					LevelScript.inExitArea=true;
					if(LevelScript.exitTrigger!=obj.gameObject)
					{
						Debug.Log("duplicate exit trigger");
					}
				}
			}
		}
	}
}
