/*
 * Reacts to whatever the vehicle body's trigger touches. Drop zones forward a drop to each game
 * mode flagged on DeleteTestStuff.current, and hoops register contact. Overlapping no-fly volumes
 * are counted, and any object whose tag isn't listed crashes the level while
 * Motorcycle_Controller.goodToGo is set.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour
{
	public static BodyTrigger currentTrigger;
	/// <summary>
	/// Counts the OOBTrigger volumes currently overlapped. With two overlapping zones, inNoFlyZone
	/// fires on the first entry and outNoFlyZone only after both are left.
	/// </summary>
	private int inTriggerCount=0;
	void Start()
	{
		currentTrigger=this;
		// Start needs a parent object; this collider is made to ignore the parent's so the two
		// don't collide.
		if(transform.parent.collider!=null)
		{
			Physics.IgnoreCollision(collider, transform.parent.collider);
		}
	}
	
	void OnTriggerExit(Collider obj)
	{
		if(obj.gameObject.tag=="OOBTrigger" && inTriggerCount>0)
		{
			inTriggerCount--;
			if(inTriggerCount==0)
			{
				Motorcycle_Controller.self.outNoFlyZone();
			}
		}
	}
	
	void OnTriggerEnter(Collider obj)
	{
		if(!LevelManager.playing){return;}
		switch (obj.gameObject.tag)
		{
			case ("DropZone"):
				// Mode flags are checked independently, and each one that is set triggers its own
				// drop.
				if(DeleteTestStuff.current.isTransport && Game_Grabbing.currentGrabbable!=null)
				{
					Game_Grabbing.currentGrabbable.drop();
				}
				
				if(DeleteTestStuff.current.isMagnet)
				{
					Game_Magnet.attemptDrop();
				}
				
				if(DeleteTestStuff.current.isRescue)
				{
					Game_Passenger.attemptDrop();
				}
				
				if(DeleteTestStuff.current.isTutorial)
				{
					Game_Tutorial.attemptDrop();
				}
			break;
			
			// These tags end at break so they never reach the crash path in default.
			case ("PhysObj"):
			break;
			
			case ("Boarding_1"):
			break;
			
			case ("Boarding_2"):
			break;
			
			case ("OOBTrigger"):
				if(inTriggerCount<=0){
					Motorcycle_Controller.self.inNoFlyZone();
				}
				inTriggerCount++;
			break;
			
			case ("Passenger"):
			break;
			
			case ("IgnorePlane"):
			break;
			
			case ("HoopTrigger"):
				if(Motorcycle_Controller.goodToGo)
				{
					obj.GetComponent<LoopScript>().planeContact();
				}
			break;
			
			case ("Finish"):
				if(!Motorcycle_Controller.goodToGo)
				{
					Debug.Log("hit object:"+obj);
				}
			break;
			
			default:
				Debug.Log("hit object:"+obj);
				if(Motorcycle_Controller.goodToGo)
				{
					LevelManager.LevelCrash();
				}
			break;
			
		}
		
	}
}
