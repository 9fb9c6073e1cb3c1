/*
 * Drives a camera in LateUpdate, after objects have moved. In menu mode it eases toward
 * camPosTarget and looks at camLookTarget. Otherwise it chases a point orbiting camPosTarget,
 * turns toward camLookTarget, can lock to a fixed transform, and places a wind particle emitter
 * along the current wind point. Mouse drags in checkOrbit change the shared orbitOffset that
 * doChase uses, and countdowns reset it. Most state is static and reached through self, which the
 * latest Start sets and cleanup clears.
 */
using UnityEngine;

[RequireComponent(typeof( Camera))]
public class CameraFollow2D : MonoBehaviour 
{
	
	[HideInInspector]
	public bool menumode=true;
	
	public static bool doFixedCam=false;

	public Transform camPosFixed;
	
	public Transform camLookTarget;
	public Transform camPosTarget;
	
	public GameObject windEmitter;
	public float m_windDistance=2f;
	public ParticleAnimator m_particleAnimator;
	public ParticleEmitter m_particleEmitter;
	public ParticleRenderer m_particleRenderer;
	
	public static CameraFollow2D self;
	
	public static Vector3 startPos;
	public static Vector3 startAngle;
	
	private static float targX, targY, targZ;
	private static float followX, followY, followZ;
	public static float orbitOffset=0;

	public static int orbitAutoResetCountdown=-1;
	
	public static bool autoResetCam;
	
	private int drag_lifted_countdown=-1;
	
	/// <summary>
	/// Clearing self lets the next camera register in Start without the duplicate error.
	/// </summary>
	public static void cleanup()
	{
		if(self != null)
		{
			self=null;
		}
	}
	
	public bool isTracking()
	{
		return camLookTarget != null && ((LevelManager.playing && Motorcycle_Controller.goodToGo) || Moo_VSelect.isShowing);
	}
	public bool isFollowing()
	{
		return (Motorcycle_Controller.goodToGo || Moo_VSelect.isShowing);
	}
	
	void Start()
	{
		// Records this camera's scene pose for gotoIntroPosition.
		startPos= transform.position;
		startAngle=transform.localEulerAngles;
		if(self!=null)
		{
			Debug.LogError("Don't dupe CameraFollow2D - "+name);
		}
		self=this;
	}
	
	void LateUpdate()
	{
		if(menumode)
		{
			oldUpdate();return;
		}
		if(isFollowing())
		{
			checkOrbit();
			doChase();
		}
		if(isTracking())
		{
			doTracking();
		}
		if(camPosFixed!=null && LevelManager.playing && !Instructor.isBusy && !Instructor.isFlashing && camPosFixed.tag=="Motorcycle" && doFixedCam){
			if(camPosFixed!=null && LevelManager.playing && camPosFixed.tag=="Motorcycle")
			{
				transform.position=camPosFixed.position;
				transform.rotation=camPosFixed.rotation;
			}
		}
		
		if(AirportManager.currentWindPoint!=null){
			doWindPoint();
		}
	}
	
	public void doWindPoint()
	{
		
		if(camLookTarget!=null){
			
			if(AirportManager.currentWindPoint!=null)
			{
				windEmitter.transform.forward=AirportManager.currentWindPoint.transform.forward;
				float windAngle=Bezier.fixAngle(windEmitter.transform.eulerAngles.y - transform.eulerAngles.y);
				
				// Worked example: a yaw difference of 0 gives 180*0.041222-0.4444 ≈ 6.976, and
				// ±180 gives -0.4444. The same value sets the particle growth and the emitter's
				// distance behind camLookTarget along the wind direction, about 8.71 units at a
				// difference of 0.
				windAngle=(180-Mathf.Abs(windAngle))*0.041222f;
				windAngle-=0.4444f;
				m_particleAnimator.sizeGrow=windAngle;
				windEmitter.transform.position=camLookTarget.position+windEmitter.transform.forward*windAngle*1.248f*-1f;
				
				float t_windDistance=AirportManager.currentWindPoint.transform.localScale.x;
				
				// Velocity scales with the wind point's x scale, at 8.4*2.4 = 20.16 per unit.
				m_particleEmitter.worldVelocity=windEmitter.transform.forward*t_windDistance*8.4f*2.4f;
			}
		}
	}
	
	public void oldUpdate()
	{
		if(camLookTarget!=null && camPosTarget!=null && LevelManager.playing)
		{
			float easetime = Time.deltaTime * 3.6f;
			targX = camPosTarget.transform.position.x;
			targY = camPosTarget.transform.position.y;
			targZ = camPosTarget.transform.position.z;
			// Each frame closes 3.6*deltaTime of the gap, an exponential ease of about 6% per
			// frame at 60 fps.
			followX += (targX - followX) * easetime;
			followY += (targY - followY) * easetime;
			followZ += (targZ - followZ) * easetime;
			if (followY<-7f) {
				followY = -7f;
			}
			if (targY<-7f) {
				targY = -7f;
			}
			transform.position = new Vector3(followX,followY,followZ);
			transform.LookAt(camLookTarget);
		}
	}
	
	bool mouseDown=false;
	bool lastMouseDown=false;
	float lastX=0;
	
	public void checkOrbit()
	{
		
		mouseDown = Input.GetMouseButton(0);
		// Presses in the lower half of the screen don't count as held.
		if(Input.mousePosition.y<Screen.height*0.5f || Input.mousePosition.y>Screen.height*65)
		{
mouseDown=false;
		}
		if(!mouseDown && drag_lifted_countdown>-1)
		{
			drag_lifted_countdown--;
		}
		// Releasing after a tap resets orbitOffset to 0, but releasing a drag doesn't. The drag
		// sets drag_lifted_countdown to 4 and the release frame only takes it to 3, so a reset
		// needs a tap after four released frames.
		if(!mouseDown && lastMouseDown && drag_lifted_countdown==-1)
		{
			orbitOffset=0;
		}
		
		if(mouseDown && lastMouseDown)
		{
			float movement = Input.mousePosition.x-lastX;
			// Moves of 4 pixels or fewer per frame are ignored. Larger ones turn the orbit half a
			// degree per pixel, in the opposite direction, and arm the 50-frame auto reset.
			if(Mathf.Abs(movement)>4)
			{
				orbitOffset+= movement*-0.5f;
				orbitAutoResetCountdown=50;
				drag_lifted_countdown=4;
			}
		}
		if(mouseDown)
		{
			lastX=Input.mousePosition.x;
		}
		lastMouseDown = mouseDown;
	}
	
	
	
	float lerpYaw =0;
	float lerpPitch=0;
	public void doTracking()
	{
		
		if(!Instructor.isFlashing){
			Vector3 orientation = transform.position;
			Vector3 targetPos = camLookTarget.position;
			Vector3 theHeading = orientation-targetPos;
			// Points the camera from its position at the target. With the camera one unit along -z
			// from the target, theHeading is (0,0,-1), atan2 gives -90, and -(-90)-90 = 0, so the
			// camera faces +z.
			float headingYaw = Mathf.Atan2(theHeading.z, theHeading.x) * Mathf.Rad2Deg*-1f-90f;
			// Positive when the camera is above the target, which as an x Euler angle tilts the
			// view down toward it.
			float headingPitch = Mathf.Atan2(theHeading.y, new Vector3(theHeading.x, 0, theHeading.z).magnitude)*Mathf.Rad2Deg;
			
			if(headingYaw-lerpYaw>180){headingYaw-=360;}
			if(headingYaw-lerpYaw<-180){headingYaw+=360;}
			lerpYaw+=(headingYaw-lerpYaw)*Time.deltaTime*0.1248f;
			lerpPitch+=(headingPitch-lerpPitch)*Time.deltaTime*2;
			lerpYaw=headingYaw;
			
			transform.localEulerAngles=new Vector3(lerpPitch,lerpYaw,0);
		}
	}
	
	public static float chaseDistance =3;
	private float overrideChaseDistance()
	{
		// Outside play the distance is fixed at 3. In play Motorcycle_Controller.self must exist,
		// and an orbit of exactly 180, viewing from in front, doubles chaseOverride.
		if(!LevelManager.playing){return 3f;}
		if(CameraFollow2D.orbitOffset==180f)
		{
			return Motorcycle_Controller.self.chaseOverride*2f;
		}else{
			return Motorcycle_Controller.self.chaseOverride;
		}
	}
	
	public static float camChaseHeight;
	
	public void doChase(bool instant=false)
	{
		if(camLookTarget!=null)
		{
			
			// When the countdown armed by a drag runs out, orbitOffset snaps back only if
			// autoResetCam is set.
			if(orbitAutoResetCountdown>-1){
				orbitAutoResetCountdown--;
				if(orbitAutoResetCountdown==-1)
				{
					if(autoResetCam){
						orbitOffset=0;
					}
					orbitAutoResetCountdown=-1;
				}
			}
			
			// camPosTarget is read without a null check, so it must be set whenever camLookTarget
			// is.
			Vector3 targVector = camPosTarget.transform.position;
			
			if(instant)
			{
				transform.position=targVector;
			}else{
				// Worked example: a target yaw of 0 with no orbit gives rot = -90, so the offset
				// is (0, camChaseHeight, -chaseDistance), behind a target facing +z. An
				// orbitOffset of 180 moves it in front.
				float rot = (-camPosTarget.transform.eulerAngles.y-90f)+orbitOffset; 
				float transRot = rot*Mathf.Deg2Rad;
				float lead = 1f;
				
				chaseDistance = overrideChaseDistance();
				
				Vector3 chaseOffsetVector = new Vector3(Mathf.Cos(transRot)*chaseDistance*lead,CameraFollow2D.camChaseHeight,Mathf.Sin(transRot)*chaseDistance*lead);
				// During vehicle select the camera settles on camPosTarget itself.
				if(Moo_VSelect.isShowing)
				{
					chaseOffsetVector=Vector3.zero;
				}
				Vector3 chaseVector = targVector+chaseOffsetVector;

				// Closes 3.5*deltaTime of the remaining gap each frame.
				transform.position += (chaseVector-transform.position) * 3.5f * Time.deltaTime;
			}
		}
		
	}

	/// <summary>
	/// Snaps without easing, and does nothing until a camera has registered.
	/// </summary>
	public static void instantUpdate()
	{
		if(self!=null){
			if(self.camPosTarget!=null)
			{
				self.transform.position=self.camPosTarget.transform.position;
			}
			if(self.camLookTarget!=null)
			{
				self.transform.LookAt(self.camLookTarget.transform);
			}
		}
	}
	
	public static void enableWind(bool inVal=true)
	{
		if(self!=null)
		{
			self.windEmitter.gameObject.SetActive(inVal);
		}
	}

	public static void gotoIntroPosition()
	{
		if(self!=null && self.menumode)
		{
			self.gameObject.transform.position=startPos;
			self.gameObject.transform.localEulerAngles=startAngle;
			enableWind(false);
			// Seeding the static follow values with the start pose makes oldUpdate ease from there
			// instead of from wherever the last target left them.
			targX = startPos.x;
			targY = startPos.y;
			targZ = startPos.z;
			followX = targX;
			followY = targY;
			followZ = targZ;
		}
	}
}
