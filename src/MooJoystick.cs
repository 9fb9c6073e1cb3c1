/*
 * Acts as an on-screen joystick that turns finger drags from a MooClick, or device tilt, into a
 * position held in xPos and yPos. It moves innerBit to show that position and also detects shakes.
 * Update runs all of this each frame, while FixedUpdate samples the accelerometer for the tilt
 * mapping. The pos property exposes the stick scaled by two, so the ±0.5 drag range reads as ±1. A
 * verticalOnly stick ignores tilt and shake, and it rests at the bottom instead of the centre.
 */
using UnityEngine;

public class MooJoystick : MonoBehaviour {
	
	public MooClick myClick;
	
	public GameObject innerBit;
	public bool verticalOnly;
	
	public bool fingerDown = false;
	private bool last_FingerDown = false;
	
	public bool springBack = true;
	
	
	private float xPos;
	private float yPos;
	public float offsetX;
	public float offsetY;
	
	
	/// <summary>
	/// With these values the low-pass filter moves 1/60 of the way toward each new reading per
	/// call.
	/// </summary>
	static float accelerometerUpdateInterval = 1.0f / 60.0f;
	static float lowPassKernelWidthInSeconds = 1.0f;
	static float shakeDetectionThreshold = 1.0983039f;
	
	float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
	Vector3 lowPassValue = Vector3.zero;
	Vector3 acceleration = Vector3.zero;
	Vector3 deltaAcceleration = Vector3.zero;
	
	float inputAccelX;
	float inputAccelY;
	float inputAccelZ;
	
	void Start () {
		myClick = GetComponent<MooClick>();
	}
	
	
	public Vector2 pos {
		get {
			// Doubles the internal half-range, so an xPos of 0.5 reads as 1. The setter halves
			// values back.
			return new Vector2(xPos*2,yPos*2);
		}
		set {
			xPos = value.x * 0.5f;
			yPos = value.y * 0.5f;
		}
	}
	
	
	public void pushup (bool halfway = false) {
		if (halfway) {
			yPos = 0;
		} else {
			yPos = 0.5f;
		}
	}
	
	public void reset () {
		if (verticalOnly) {
			yPos = -0.5f; 
		} else {
			yPos = 0;
		}
		xPos = 0;
	}
	
	private bool lastTiltEnabled = false;
	
	void FixedUpdate () {
		if (!verticalOnly && ControlHandler.tilt_enabled) {
			inputAccelX = Input.acceleration.x;
			inputAccelY = Input.acceleration.y;
			inputAccelZ = Input.acceleration.z;
		}
	}
	
	
	void Update () {
		
		// Samples acceleration from Update as well while a hint pause is on, so tilt readings keep
		// refreshing there too.
		if (ControlHandler.tilt_enabled && Persistent.isPausedForHint) {
			FixedUpdate();
		}
		
		if (!verticalOnly) {
			checkShake();
		}
		
		if (myClick != null && innerBit != null) {
			
			fingerDown = myClick.anyFingersOver();
			
			// On the first frame of a touch, a free stick records the touch point as its centre. A
			// verticalOnly stick keeps its old offset and uses the touch from the very first
			// frame.
			if (fingerDown && !last_FingerDown && !verticalOnly) {
				offsetX = myClick.lastXPos;
				offsetY = myClick.lastYPos;
			}
			
			if (	fingerDown &&
					(last_FingerDown || (!last_FingerDown && verticalOnly))
				) {
				
				float scale = 1;
				
				if (!verticalOnly) {
					// Free sticks amplify the drag threefold, so moving a third of the half-range
					// reaches the clamp.
					scale = 3f;
				}
				
				float useX = myClick.lastXPos - offsetX;
				float useY = myClick.lastYPos - offsetY;
				
				useX *= scale;
				useY *= scale;
				
				useX = Mathf.Clamp(useX,-0.5f,0.5f);
				useY = Mathf.Clamp(useY,-0.5f,0.5f);
				
				xPos = useX;
				yPos = useY;
				
				if (verticalOnly) {
					xPos = 0;
				}
			}
			
			float yTilt = 0;
			float xTilt = 0;
			
			if (ControlHandler.tilt_enabled && !verticalOnly) {
				float tiltScale = 1;
				
				yTilt = 0;
				// The neutral vertical tilt is an accelerometer y of -0.74. Readings between that
				// and 0 map to 0..1. For example, y = -0.37 gives (-0.74 + 0.37) / -0.74 = 0.5.
				// Readings below map to 0..-1 over the remaining 0.26, so y = -0.87 gives -0.13 /
				// 0.26 = -0.5.
				float centrePoint = -0.74f; 
				float diff = 0;
				float hysteresis = 0.148f;
				float xHysteresis = 0.148f;
				
				if (inputAccelY < -1) {
					inputAccelY = -1;
				}
				if (inputAccelY > 1) {
					inputAccelY = 1;
				}
					
				if (inputAccelY > centrePoint && inputAccelY < 0) {
					diff = centrePoint - inputAccelY;//gonna be minus numbers
					yTilt = (diff)/centrePoint;//and come out positive here for upness
					yTilt *= tiltScale;
					if (yTilt > 1) {
						yTilt = 1;	
					}
				}
					
				if (inputAccelY > 0) {
					yTilt = 1;	
				}
								
				if (inputAccelY < centrePoint && inputAccelY > -1) {
					diff = inputAccelY - centrePoint;//gonna be minus numbers
					yTilt = diff/(1+centrePoint);//and come out negative here for downness
					yTilt *= tiltScale;
					if (yTilt < -1) {
						yTilt = -1;	
					}
				}
					
				if (inputAccelY == -1) {
					yTilt = -1;	
				}
				
				//kill ittilt
				if (Mathf.Abs(yTilt) < hysteresis) {
					yTilt = 0;	
				}
				
				
				//then do the same thang for left and right
				yPos = yTilt;
				
				float cap = 0.75f;
				
				xTilt = 0;
				if (Mathf.Abs(inputAccelX) > xHysteresis) {
				
					if (inputAccelX < -xHysteresis) {
						// Horizontal tilt reaches full deflection at 0.75. For example, x = 0.3
						// gives 0.4, and x = -0.9 is capped at -1.
						xTilt = inputAccelX/cap;
						yTilt *= tiltScale;
						if (xTilt < -1) {
							xTilt = -1;	
						}
					}
						
					if (inputAccelX > xHysteresis) {
						xTilt = inputAccelX/cap;
						yTilt *= tiltScale;
					}
						
					if (xTilt > 1) {
						xTilt = 1;	
					}
				}
				
				xPos = xTilt;
			}
			
			if (!ControlHandler.tilt_enabled && !fingerDown) {
				// A released vertical stick that is pulled near the bottom snaps to -1, and the
				// clamp below then holds it at -0.5. Otherwise springBack eases each axis a tenth
				// of the way back to 0 per frame.
				if (springBack && verticalOnly && yPos < -0.4f) {
					yPos = -1f;	
				} else if (springBack) {
					if (xTilt == 0) //only settle swinging if we are battling in one direction, i.e. tilt ending
						xPos += (0 - xPos) / 10f;
					if (yTilt == 0)
						yPos += (0 - yPos) / 10f;
				} else {
					if (!verticalOnly) {
						xPos = 0;
						yPos = 0;
					}
				}
			} 
			
				
			if ( verticalOnly) {
				yPos = Mathf.Clamp(yPos,-0.5f,0.5f);
				innerBit.transform.localPosition = new Vector3(xPos*0.9f,yPos*0.9f,innerBit.transform.localPosition.z);
			} else {
				innerBit.transform.localPosition = new Vector3(xPos,yPos,innerBit.transform.localPosition.z);
			}
			
			//hide the picture if tilt is enabled
			if (lastTiltEnabled != ControlHandler.tilt_enabled && !verticalOnly) {
				innerBit.renderer.enabled = !ControlHandler.tilt_enabled;
				this.collider.enabled = !ControlHandler.tilt_enabled;
			}
			lastTiltEnabled = ControlHandler.tilt_enabled;
			
			last_FingerDown =fingerDown;
		}
	}
	
	bool cachedValue = false;
	
	void checkShake () {
		acceleration = Input.acceleration;
		lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, lowPassFilterFactor);
       	deltaAcceleration = acceleration - lowPassValue;
		// Flags a shake when the squared gap between the raw and filtered acceleration reaches the
		// threshold.
		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
		{
			Debug.Log("Shake event!");
			cachedValue = true;
		}
	}
	
	public bool wasShaken {
		get {
			// Reading the property consumes the flag, so each shake reports true exactly once.
			if (cachedValue) {
				cachedValue = false;//consumed
				return true;
			}
			return false;
		}
	}
}
