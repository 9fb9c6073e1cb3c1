using UnityEngine;

/// <summary>
/// The vehicle, on the "planeglobal" prefab. Each fixed step of play it flies from ControlHandler's
/// flags: the throttle lifts (1 climbs, 0.5 holds height, less sinks), no throttle or the brake
/// sinks it to the ground, up/down move it forward and back, left/right and Q/E turn it.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour {

	public static Motorcycle_Controller self;

	// height above the ground below
	public static float altitude = 0f;
	public static float timeLeft = 0f;
	public static float timeAllowed = 0f;

	// true while a level plays and the vehicle has neither finished nor crashed
	public static bool goodToGo {
		get {
			return LevelManager.playing && self != null && !self.finished && !self.crashed;
		}
	}

	// the level's goal is done
	public static bool pastMidPoint {
		get {
			return LevelScript.canLand;
		}
	}

	public bool onGround = true;
	public float chaseOverride = 3f;

	// the engine value of each mode; enginePercentCombined is the one in use
	public float enginePercentAeroplane = 1f;
	public float enginePercentHelicopter = 0.74f;
	public float enginePercentCombined = 0.74f;

	public GameObject magnetObject;
	public GameObject wreckingBall;
	public GameObject chainExtraA;
	public GameObject chainExtraB;
	public GameObject chainBottomA;

	public Transform camLookPoint;
	public Transform camChasePoint;
	public Transform camPilotPoint;

	public float climbSpeed = 3f;
	public float moveSpeed = 5f;
	public float turnSpeed = 120f;

	private bool finished = false;
	private bool crashed = false;
	// the rotor spins up from 0 to 1 over the first second of play
	private float rotorSpeed = 0f;

	void Start () {
		self = this;
		transform.position = AirportManager.currentStartPoint.transform.position;
		transform.rotation = AirportManager.currentStartPoint.transform.rotation;
		altitude = transform.position.y - groundBelow(transform.position);
		aimCamera();
		CameraFollow2D.self.camPosFixed = camPilotPoint;
		LevelManager.RegisterBikeDidLoad();
	}

	/// <summary>
	/// Hands the camera the vehicle's look and chase points.
	/// </summary>
	public void aimCamera () {
		CameraFollow2D.self.camLookTarget = camLookPoint;
		CameraFollow2D.self.camPosTarget = camChasePoint;
	}

	public bool isGoodToGo () {
		return goodToGo;
	}

	public static void setFinished () {
		if (self != null) {
			self.finished = true;
		}
	}

	public static void setCrashed () {
		if (self != null) {
			self.crashed = true;
		}
	}

	public void warmStart () {
		rotorSpeed = 1f;
	}

	/// <summary>
	/// Lets go of the loads where they hang; the missions' cleanup and fixedTick take them back.
	/// </summary>
	public static void doStopDangling () {
		if (self != null) {
			self.magnetObject.transform.parent = null;
			self.wreckingBall.transform.parent = null;
		}
	}

	public void inNoFlyZone () {
		Persistent.Toast("No fly zone! Turn back!");
	}

	public void outNoFlyZone () {
		Persistent.Toast(string.Empty);
	}

	// the top of the ground below a point
	float groundBelow (Vector3 inPoint) {
		RaycastHit hit;
		if (Physics.Raycast(inPoint, Vector3.up * -1f, out hit)) {
			return hit.point.y;
		}
		return -1000f;
	}

	void FixedUpdate () {
		if (!goodToGo || Persistent.isPausedForHint) {
			return;
		}
		float step = Time.deltaTime;
		rotorSpeed = Mathf.Clamp(rotorSpeed + step, 0f, 1f);
		enginePercentCombined = enginePercentHelicopter + (enginePercentAeroplane - enginePercentHelicopter) * ControlHandler.osPlaneAmount;
		float power = enginePercentCombined * rotorSpeed;

		float climb = -climbSpeed;
		if (ControlHandler.throttleDown) {
			climb = (ControlHandler.throttleAmount - 0.5f) * 2f * climbSpeed * power;
		}

		float ahead = 0f;
		if (ControlHandler.upDown) {
			ahead = ControlHandler.vertAmount;
		} else if (ControlHandler.downDown) {
			ahead = -ControlHandler.vertAmount;
		}
		// in the backwards gear the brake drives backwards on the ground
		if (onGround && !ControlHandler.gear_forwards && ControlHandler.brakeDown) {
			ahead -= ControlHandler.throttleAmount;
		}

		float turn = 0f;
		if (ControlHandler.leftDown) {
			turn -= ControlHandler.horzAmount;
		}
		if (ControlHandler.rightDown) {
			turn += ControlHandler.horzAmount;
		}
		if (ControlHandler.rotLeftDown) {
			turn -= 1f;
		}
		if (ControlHandler.rotRightDown) {
			turn += 1f;
		}
		transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y + Mathf.Clamp(turn, -1f, 1f) * turnSpeed * step, 0f);

		Vector3 p = transform.position + transform.forward * ahead * moveSpeed * power * step;
		p.y += climb * step;
		float ground = groundBelow(new Vector3(p.x, transform.position.y + 0.01f, p.z));
		if (p.y < ground) {
			p.y = ground;
		}
		transform.position = p;
		altitude = p.y - ground;
		onGround = altitude < 0.01f;
	}
}
