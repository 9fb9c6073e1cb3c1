/*
 * Holds one level's settings. In Start it becomes the current level object, or destroys itself
 * when no level has been selected. On its first LateUpdate it registers the level load with
 * LevelManager, resets the bike's timer, opens the configured doors through DoorManager and copies
 * its debug options into the static flags. The work runs once, guarded by didSet.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeleteTestStuff : MonoBehaviour {
	
	/// <summary>
	/// Copied from the do* fields on the first LateUpdate, so they reflect the most recently loaded
	/// level.
	/// </summary>
	public static bool showTutorial = false;
	public static bool showIntro = false;
	public static bool forceShowExit = false;
	public static bool forceShowDropzone = false;

		public List<GameObject> targetObjects = new List<GameObject>();
		public GameObject cam_intro_targpos;
	public GameObject cam_intro_looktarg;
	public GameObject cam_dropzone_targpos;
	public GameObject cam_dropzone_looktarg;
	public GameObject cam_dropping_targpos;
	public GameObject cam_dropping_looktarg;
	public GameObject cam_exit_targpos;
	public GameObject cam_exit_looktarg;
	public string instructionText;
	public GameObject droppoint;
	
	public bool doShowIntro = false;
	public bool doShowTutorial = false;
	public bool doForceShowExit = false;
	public bool doForceShowDropzone = false;
	
	public bool isTutorial = false;
	public bool isRescue = false;
	public bool isTransport = false;
	public bool isMagnet = false;
	public bool isNudge = false;
	/// <summary>
	/// ControlHandler.showControls reads this to decide whether the fire button shows.
	/// </summary>
	public bool isMissile = false;
	
	/// <summary>
	/// Each true flag opens its door group, or the water, on the first LateUpdate. Doors whose flag
	/// is false are left as they are.
	/// </summary>
	public bool cfg_door_bedroom = false;
	public bool cfg_door_bathroom = false;
	public bool cfg_door_cupboard = false;
	public bool cfg_door_downstairs = false;
	public bool cfg_door_cupboard_topfront = false;
	public bool cfg_door_cupboard_topback = false;
	public bool cfg_door_cupboard_bottomfront = false;
	public bool cfg_door_cupboard_bottomback = false;
	public bool cfg_door_bathwater = false;
	
	/// <summary>
	/// Set in Start even when the object is destroyed straight after. Unity's null comparison
	/// treats a destroyed object as null.
	/// </summary>
	public static DeleteTestStuff current;
	
	/// <summary>
	/// Set before the Destroy so that LateUpdate cannot register a level that was never selected.
	/// </summary>
	private bool didSet = false;
	
	// Use this for initialization
	void Start () {
		current = this;
		if(!LevelManager.has_selected_one_level) {
			didSet = true;
			Destroy(this.gameObject);
		}

	}
	
	// Update is called once per frame
	void LateUpdate () {
		// This runs in the first LateUpdate rather than Start, so the Start methods of other
		// objects already in the scene have run.
		if(!didSet) {
			didSet = true;
			LevelManager.RegisterLevelDidLoad();
			Motorcycle_Controller.timeLeft = Motorcycle_Controller.timeAllowed;
			
			// Dorr bools
			if(cfg_door_bedroom) {
				DoorManager.openDoor_Bedroom(true);
			}
			if(cfg_door_bathroom) {
				DoorManager.openDoor_Bathroom(true);
			}
			if(cfg_door_cupboard) {
				DoorManager.openDoor_Cupboard(true);
			}
			if(cfg_door_downstairs) {
				DoorManager.openDoor_Downstairs(true);
			}
			if(cfg_door_cupboard_topfront) {
				DoorManager.openDoor_TopFront(true);
			}
			if(cfg_door_cupboard_topback) {
				DoorManager.openDoor_TopBack(true);
			}
			if(cfg_door_cupboard_bottomfront) {
				DoorManager.openDoor_BottomFront(true);
			}
			if(cfg_door_cupboard_bottomback) {
				DoorManager.openDoor_BottomBack(true);
			}
			if(cfg_door_bathwater) {
				DoorManager.enableWater(true);
			}
			
			
			// update debug vars
			showIntro = doShowIntro;
			showTutorial = doShowTutorial;
			forceShowExit = doForceShowExit;
			forceShowDropzone = doForceShowDropzone;
		}
	}
}
