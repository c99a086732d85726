/*
 * Drives a wheeled vehicle's Rigidbody from an AIDriver's input flags or, when this object is the
 * current drive object, from ControlHandler's throttle and steering values. Update ticks every
 * Suspension, places and tilts the rear fork between the rear wheels' visual objects, then calls
 * lateTick with that fork. FixedUpdate turns the input into each wheel's steer angle, motor
 * torque, brake torque and sideways stiffness, and adds lean, roll and upside-down corrections.
 * Each instance adds itself to allCars and becomes lastCarScript in Start. The four main
 * suspensions must be assigned, while the two extra rear ones are optional.
 */
using UnityEngine;
using EasyRoads3Dv3;
using System.Collections.Generic;

public class CarScript:MonoBehaviour{
	/// <summary>
	/// Holds whichever instance ran Start most recently.
	/// </summary>
	public static CarScript lastCarScript;
	public static float altitude = 0;
	public static bool crash = false;
	public static bool crashed = false;
	public static bool isControllable = true;
	/// <summary>
	/// Grows by one entry per Start; nothing in this class removes entries.
	/// </summary>
	public static List<CarScript> allCars = new List<CarScript>();
	AudioSource audioSource;
	float pitch = 0f;
	/// <summary>
	/// Filled lazily by the body property.
	/// </summary>
	Rigidbody cachedBody;

	public bool m_debugLeaning;
	public Vector3 start_position = Vector3.zero;
	public float m_center_y = 0f;
	public bool m_doRollSuspension = true;
	public bool m_sticky = false;
	public float m_steerLimitSpeed = 0.6f;
	public float m_rollCorrectionCutOff = 0.5f;
	public float m_rollCorrectionForce = 3000f;
	public float m_rollGround = 3000f;
	public float m_rollAir = 3000f;
	public float m_rollCorrectionFrontBrakeFactor = 10f;
	public float m_rollCorrectionSkidFactor = 0.4f;
	public float m_rollCorrectionDenominator = 1f;
	public float m_speedSkidFactor = 0.25f;
	public float m_speedSkidCutoff = 10f;
	public float m_RollCorrectQuatFactor = 10f;
	public float m_maxEngineMagnitude = 8f;
	public float m_speedMax = 5f;
	public float m_steerMax = 28f;
	public bool m_useRollCorrection = true;
	public bool m_useSkidCorrection = true;
	public bool m_useQuatRollCorrection = true;
	public bool m_useNewCorrection = true;
	public float m_stickyFactor = 1000f;
	public Suspension suspensionFR;
	public Suspension suspensionFL;
	public Suspension suspensionRR;
	public Suspension suspensionRL;
	public Suspension suspensionRL2;
	public Suspension suspensionRR2;
	public GameObject cabin;
	public GameObject forkRear;
	public GameObject forkFront;
	float targSpeed;
	float targSteer;
	float followSpeed;
	float followSteer;
	public bool accelDown ;
	public bool revDown ;
	public bool rotLeftDown ;
	public bool rotRightDown ;
	public bool handbrakeDown ;
	public bool brakeDown ;
	public Light brakeLight1;
	public Light brakeLight2;
	public GameObject camTargPos;
	public Vector3 initialSpawnLocation;
	public Vector3 initialSpawnRotation;
	public ParticleSystem sparker;
	
	/// <summary>
	/// Reset to 0.95 every physics step, then lowered by the lean, skid and handbrake rules before
	/// the actual factors ease toward them.
	/// </summary>
	public float slideFactorFRtarg = 0.99f;
	public float slideFactorFLtarg = 0.99f;
	public float slideFactorRLtarg = 0.99f;
	public float slideFactorRRtarg = 0.99f;
	
	/// <summary>
	/// Actual sideways stiffness per wheel, eased toward the targets by easeToward and passed to
	/// setSidewaysStiffness each step.
	/// </summary>
	public float slideFactorFR = 0.099f;
	public float slideFactorFL = 0.099f;
	public float slideFactorRL = 0.099f;
	public float slideFactorRR = 0.099f;
	
	/// <summary>
	/// doCorrect pushes a wheel down only when its first travel value exceeds this.
	/// </summary>
	public float m_suspensionRestValue = 0.32f;

    public AIDriver myDriver;
    /// <summary>
    /// setCenter and lastCenter make the center of mass be reapplied only when m_center_y changes.
    /// </summary>
    bool setCenter;
    float lastCenter;
    /// <summary>
    /// Counts AI physics steps spent above the engine speed cap; it is never reset.
    /// </summary>
    int brakeFrameCount;
	public bool m_showSuspensionRestValue;
	/// <summary>
	/// Counts consecutive physics steps with roll between 70 and 290 degrees; above 20 the car is
	/// righted.
	/// </summary>
	public int upsideDownCount;

	public void cleanup(){
		if(gameObject.GetComponent<Game_Grabbing>() != null){
			Destroy (gameObject.GetComponent<Game_Grabbing>());
		}
	}
	/// <summary>
	/// With the player at full throttle, lowSpeedScale is (1 - 0.5) * 2 * 1.8 = 1.8, so followSpeed
	/// is 9 for m_speedMax 5 and this returns 1.8, not a 0 to 1 fraction.
	/// </summary>
	public float enginePercent{
		get{
			return followSpeed / m_speedMax;
		}
	}
	/// <summary>
	/// Caches the Rigidbody on first use; if there is none, GetComponent runs again on every
	/// access.
	/// </summary>
	public Rigidbody body{
		get{
			if(cachedBody != null){
				return cachedBody;
			}
			cachedBody = GetComponent<Rigidbody>();
			return cachedBody;
		}
	}
	/// <summary>
	/// Velocity along the car's local z axis, negative when rolling backwards.
	/// </summary>
	public float forwardSpeed {
		get{return transform.InverseTransformDirection(body.velocity).z;}}
	
	/// <summary>
	/// Sticky mode makes FixedUpdate replace the global gravity vector, and sparker must be
	/// assigned or this throws.
	/// </summary>
	public void setSticky(bool inSticky){
		m_sticky = inSticky;
		sparker.enableEmission = inSticky;
		sparker.gameObject.SetActive(inSticky);
	}

	/// <summary>
	/// Requires an AIDriver component, because initialise is called on it without a null check.
	/// Each suspension's first collider is reparented to the car so that it moves with the body.
	/// </summary>
	void Start(){
		lastCarScript = this;
		audioSource = gameObject.GetComponent<AudioSource>();
		allCars.Add(this);
        myDriver = gameObject.GetComponent<AIDriver>();
        myDriver.initialise(this);
		    suspensionFL.colliderArray[0].transform.parent = transform;
		    suspensionFR.colliderArray[0].transform.parent = transform;
		    suspensionRL.colliderArray[0].transform.parent = transform;
		    suspensionRR.colliderArray[0].transform.parent = transform;
		if(suspensionRL2 != null){
		    suspensionRL2.colliderArray[0].transform.parent = transform;
		}
		if(suspensionRR2 != null){
		    suspensionRR2.colliderArray[0].transform.parent = transform;
		}
	}

	
	/// <summary>
	/// Awake runs before Start, so the spawn pose is recorded before any physics step moves the
	/// car.
	/// </summary>
	void Awake(){
		saveStartPos();
	}
	
	/// <summary>
	/// resetPosition restores the saved pose, and turnOver then lifts the car 0.5, zeroes its local
	/// rotation and stops it.
	/// </summary>
	public void gotoSafeSpot(){
		resetPosition();
		turnOver();
	}
	
	/// <summary>
	/// Stores local values, so resetPosition puts the car back relative to the same parent.
	/// </summary>
	public void saveStartPos(){
		var spawnBody = GetComponent<Rigidbody>();
		initialSpawnLocation = spawnBody.transform.localPosition;
		initialSpawnRotation = spawnBody.transform.localEulerAngles;
	}

	public void resetPosition(){
		Debug.Log ("resetpos");
		body.transform.localPosition = initialSpawnLocation;
		body.transform.localEulerAngles = initialSpawnRotation;
		killVelocity();
		// Clears every constraint, so any frozen axes are released on reset.
		body.constraints = RigidbodyConstraints.None;
	}


	/// <summary>
	/// Order matters: every wheel ticks first, then the fork is placed from the updated rear visual
	/// objects, then lateTick reads the placed fork.
	/// </summary>
	void Update(){
		
		suspensionFL.tick();
		suspensionFR.tick();
		suspensionRL.tick();
		suspensionRR.tick();

		if(suspensionRL2 != null){
		suspensionRL2.tick();
		}
		if(suspensionRR2 != null){
		suspensionRR2.tick();
		}

		//fork solve:
		var forkRearPos = (suspensionRL.vanityObject.transform.position + suspensionRR.vanityObject.transform.position) * 0.5f;
		
		// The fork sits at the midpoint of the two rear visual objects, and cabin must be assigned
		// whenever forkRear is.
		if(forkRear != null){
		forkRear.transform.position = forkRearPos;
		
		//pitch
		var dirCabinFork = (cabin.transform.localPosition.y - forkRear.transform.localPosition.y);
		var dirCabinFork2 = (cabin.transform.localPosition.z - forkRear.transform.localPosition.z);
		// Pitch from the cabin's height and depth offset from the fork; with the cabin 1 above and
		// 1 ahead, atan2(1, 1) gives 45 degrees, applied as -45 about x.
		var rotX = Mathf.Atan2(dirCabinFork , dirCabinFork2);
		var rotZ = 0f;
		// Roll from the right rear wheel's height above the fork over its sideways offset.
		if(m_doRollSuspension == true){
			var dirWheelFork = (suspensionRR.transform.localPosition.y + suspensionRR.vanityObject.transform.localPosition.y
			- forkRear.transform.localPosition.y);
			rotZ = Mathf.Atan2(
			                 dirWheelFork,
			                 (suspensionRR.transform.localPosition.x- forkRear.transform.localPosition.x));
		}
		forkRear.transform.localEulerAngles = 
			new Vector3(-rotX * Mathf.Rad2Deg , 0f , rotZ * Mathf.Rad2Deg);
		}
		
		// forkRear is passed even when it is null.
		suspensionRL.lateTick(forkRear);
		suspensionRR.lateTick(forkRear);
		if(suspensionRL2 != null){
		suspensionRL2.lateTick(forkRear);
		}
		if(suspensionRR2 != null){
		suspensionRR2.lateTick(forkRear);
		}
	}
//PHYSICS
	void FixedUpdate(){

		if(body == null){
			return;
		}
		if(DeleteTestStuff.current == null){return;}
        if (myDriver != null)
        {
            // Reapplies centerOfMass only on the first step or after m_center_y changes.
            if (lastCenter != m_center_y) { setCenter = false; }
            if (!setCenter)
            {
                setCenter = true;
                body.centerOfMass = Vector3.up * m_center_y;
            }
            lastCenter = m_center_y;

            //controller stuffs
            accelDown = false;
            revDown = false;
            rotLeftDown = false;
            rotRightDown = false;
            handbrakeDown = false;
            brakeDown = false;
            if (myDriver.accelDown) { accelDown = true; }
            if (myDriver.revDown) { revDown = true; }
            if (myDriver.leftDown) { rotLeftDown = true; }
            if (myDriver.rightDown) { rotRightDown = true; }
            if (myDriver.handbrakeDown) { handbrakeDown = true; }
            if (myDriver.brakeDown) {
                brakeDown = true;
            }
		
		float lowSpeedScale = 1f;
		float maxEngineScale = 1f;
		

		//override controlls with mobile control
		bool isPlayer = false;
		// The player path is taken only in drive mode and only for the car that is the drive
		// object.
		if(DeleteTestStuff.current.isDrive && DeleteTestStuff.driveObject == gameObject){
			isPlayer = true;
		}
		if(isPlayer == true){
			myDriver.lastTurnAmount = ControlHandler.horzAmount * 0.44f;
			maxEngineScale = 1.7444f;
			accelDown = false;
			revDown = false;
			// Throttle above 0.55 drives forward, below 0.44 reverses, and anything in between
			// falls through to the brake below. At 0.8 throttle lowSpeedScale becomes 0.3 * 2 *
			// 1.8 = 1.08.
			if(ControlHandler.throttleAmount > 0.55f){
				accelDown = true;
			}
			if(ControlHandler.throttleAmount < 0.44f){
				revDown = true;
			}
			if(accelDown == true){
				lowSpeedScale = (ControlHandler.throttleAmount - 0.5f) * 2f;
				lowSpeedScale *= 1.8f;
				if(Persistent.inEditor && Input.GetKey (KeyCode.F) == true){
					lowSpeedScale *= 2f;
					maxEngineScale *= 2f;
				}
			}
			// lowSpeedScale is still 1 here, so reverse uses 1.8 times m_speedMax.
			if(revDown == true){
				lowSpeedScale *= 1.8f;
			}
            if (accelDown == false && revDown == false)
            {
                brakeDown = true;
            }
			rotLeftDown = ControlHandler.leftDown;
			rotRightDown = ControlHandler.rightDown;
		}else{
			// AI cars always target 1.4 times m_speedMax.
			lowSpeedScale = 1.4f;
		}
		float brakeFR = 0f;
		float brakeFL = 0f;
		float brakeRR = 0f;
		float brakeRL = 0f;
		slideFactorFRtarg = 0.95f;
		slideFactorFLtarg = 0.95f;
		slideFactorRLtarg = 0.95f;
		slideFactorRRtarg = 0.95f;
		var currSpeed = body.velocity.magnitude;

		// Maximum steer shrinks with speed; with the defaults at 20 m/s it is 28 - 20 * 0.6 = 16
		// degrees, and from about 43.3 m/s on it is clamped at 2.
		var speedSteerLimiter = (m_steerMax) - currSpeed * m_steerLimitSpeed;
		if(speedSteerLimiter < 2f){speedSteerLimiter = 2f;}
		// Right takes precedence when both directions are held, and the angle is scaled by the
		// driver's lastTurnAmount, which the player path set to horzAmount * 0.44.
		if(rotRightDown == true){
			targSteer = speedSteerLimiter * myDriver.lastTurnAmount;
		}else
		if(rotLeftDown == true){
			targSteer = -speedSteerLimiter * myDriver.lastTurnAmount;
		}else{
			targSteer = 0f;
		}
		
		if(accelDown == true){
			targSpeed = m_speedMax * lowSpeedScale;
		}else
		if(revDown == true){
			targSpeed = -m_speedMax * lowSpeedScale;
		}else{
			targSpeed = 0f;
		}
		

		// Closes a sixth of the gap per step while steering, and 1/1.3 of it when the target is
		// zero, so the wheels re-center faster than they turn.
		followSteer += (targSteer - followSteer) / ((targSteer != 0f)? 6f : 1.3f);
		var speedDeAccel = 7f;
		if(Mathf.Sign(followSpeed) != Mathf.Sign(targSpeed) || targSpeed < 0f){//slow in reverse
			speedDeAccel = 0.5f;
		}
		followSpeed += (targSpeed - followSpeed) / speedDeAccel;

		if(revDown == true){//quick response for reverse
			followSpeed = targSpeed;
		}
		
		followSpeed = targSpeed;//quick acceleration

		// Above m_maxEngineMagnitude * maxEngineScale (8 for AI and 8 * 1.7444, about 13.96, for
		// the player with the defaults) every wheel gets zero torque.
		var isMaxEngineMagnitude = body.velocity.magnitude > m_maxEngineMagnitude * maxEngineScale;
		if(!isMaxEngineMagnitude){
			if(suspensionRL2 != null){suspensionRL2.setMotorTorque(followSpeed);}
			if(suspensionRR2 != null){suspensionRR2.setMotorTorque(followSpeed);}
			suspensionRL.setMotorTorque(followSpeed);
			suspensionRR.setMotorTorque(followSpeed);
			suspensionFL.setMotorTorque(followSpeed);
			suspensionFR.setMotorTorque(followSpeed);
		}else{
			if(suspensionRL2 != null){suspensionRL2.setMotorTorque(0f);}
			if(suspensionRR2 != null){suspensionRR2.setMotorTorque(0f);}
			suspensionRL.setMotorTorque(0f);
			suspensionRR.setMotorTorque(0f);
			suspensionFL.setMotorTorque(0f);
			suspensionFR.setMotorTorque(0f);
			// AI cars over the cap brake fully, with the handbrake too, on every tenth such step.
			if(isPlayer == false){
				brakeFrameCount ++;
                if (brakeFrameCount % 10 == 0)
                {
                    brakeDown = true;
                    handbrakeDown = true;
                }
			}
		}

		// Only the front wheels steer; the rear pair is held at zero.
		suspensionFL.setSteerAngle(followSteer);
		suspensionFR.setSteerAngle(followSteer);
		suspensionRL.setSteerAngle(0f);
		suspensionRR.setSteerAngle(0f);
		
		var isG = isGrounded;
		var isAllG = isAllGrounded;

		// These sums are the left and the right side; their absolute difference serves as the lean
		// measure compared against the cut-off.
		var leftTravel = suspensionFL.getTravel() + suspensionRL.getTravel();
		var rightTravel = suspensionFR.getTravel() + suspensionRR.getTravel();
		var leftRightDeltaDiff = Mathf.Abs(leftTravel - rightTravel);		

		//new correctionn
		if(m_useNewCorrection == true){
			if(isPlayer == true){
			doCorrect(suspensionFL);
			doCorrect(suspensionFR);
			doCorrect(suspensionRL);
			doCorrect(suspensionRR);
			
			if(suspensionRL2 != null){
			doCorrect(suspensionRL2);
			}
			if(suspensionRR2 != null){
			doCorrect(suspensionRR2);
			}
			}
		}

		// The level crash fires when the player's car drops below a height of 0.5 during play.
		if(DeleteTestStuff.current.isDrive)
		if(LevelManager.playing && base.transform.position.y < 0.5f && isPlayer){
          LevelManager.LevelCrash();
		}

		// AI-only lean correction. With the defaults, a travel difference of 1 gives 3000 * 1 / 1
		// = 3000 of downward force. The force goes on the side with more travel, and that side is
		// braked while the opposite side's grip targets are lowered.
		if(m_useRollCorrection == true && isPlayer == false && leftRightDeltaDiff > m_rollCorrectionCutOff){
					//roll correct by pushing down
					var over = m_rollCorrectionForce * (leftRightDeltaDiff / m_rollCorrectionDenominator);
					Vector3 lookDownVecTemp = Vector3.up * -over;

					if(leftTravel < rightTravel){

                        if (m_debugLeaning)
                        {
                            Debug.Log("leaning left");
                        }
						//roll left
						brakeFR += m_rollCorrectionFrontBrakeFactor;
						brakeRR += m_rollCorrectionFrontBrakeFactor;
						
						slideFactorFLtarg -= m_rollCorrectionSkidFactor;
						slideFactorRLtarg -= m_rollCorrectionSkidFactor;	

						body.AddForceAtPosition(lookDownVecTemp, suspensionFR.transform.position);
						body.AddForceAtPosition(lookDownVecTemp, suspensionRR.transform.position);
						
					}else{
                        if (m_debugLeaning)
                        {
                            Debug.Log("leaning right");
                        }
						//roll right
						brakeFL += m_rollCorrectionFrontBrakeFactor;
						brakeRL += m_rollCorrectionFrontBrakeFactor;
						
						slideFactorFRtarg -= m_rollCorrectionSkidFactor;
						slideFactorRRtarg -= m_rollCorrectionSkidFactor;	
						body.AddForceAtPosition(lookDownVecTemp, suspensionFL.transform.position);
						body.AddForceAtPosition(lookDownVecTemp, suspensionRL.transform.position);
					}
		}
			
		
		// On the ground, correction starts when both left wheels or both right wheels leave the
		// ground. In the air, it starts when one side is higher at both the front and the rear.
		if(m_useQuatRollCorrection == true){
			bool doRollCorrect = false;
			bool negativeFlip = false;
			if(isGrounded){
			if(suspensionFL.getGrounded() == false && suspensionRL.getGrounded() == false){
				doRollCorrect = true;
			}

			if(suspensionFR.getGrounded() == false && suspensionRR.getGrounded() == false){
				negativeFlip = true;
			}

			}else{
				if(suspensionFL.transform.position.y > suspensionFR.transform.position.y){
				if(suspensionRL.transform.position.y > suspensionRR.transform.position.y){
				doRollCorrect = true;
				}}

				if(suspensionFR.transform.position.y > suspensionFL.transform.position.y){
				if(suspensionRR.transform.position.y > suspensionRL.transform.position.y){
				doRollCorrect = true;
				}}
			}
			if(doRollCorrect){
				//damping
	    		var rollAmt = fixAngle(getRoll()) / 180;
				if(!isG){
					rollAmt *= 0.5f;
				}
				body.angularVelocity += (Quaternion.identity * (transform.forward * m_RollCorrectQuatFactor * -rollAmt));
				

			}else if(negativeFlip == true){
	    		var rollAmt = fixAngle(getRoll()) / 180;
				if(!isG){
					rollAmt *= 0.5f;
				}
				body.angularVelocity += (Quaternion.identity * (transform.forward * m_RollCorrectQuatFactor * -rollAmt));

			}
		}
		
		//at angle
		var srsVelocity = transform.InverseTransformDirection(body.velocity).z;//get local velocity
		// The skid rule and the reverse brake below use the sign of the local forward speed.
		var goingForward = srsVelocity > 0;

		// Grip targets fall in proportion to forward speed; at 20 m/s with the defaults that is 20
		// / 10 * 0.25 = 0.5, taking each target from 0.95 to 0.45.
		if(m_useSkidCorrection == true){
			if(goingForward == true){
				Vector3 velocityFlat = new Vector3(body.velocity.x, 0, body.velocity.z);
				Vector3 forwardFlat = new Vector3(transform.forward.x, 0, transform.forward.z);
				float driftness = Vector3.Angle (velocityFlat, forwardFlat);
				var srsVelocitySigned = transform.InverseTransformDirection(body.velocity);
				var driftnessM = (srsVelocity / m_speedSkidCutoff) * m_speedSkidFactor;						
				
				slideFactorFLtarg -= driftnessM;
				slideFactorFRtarg -= driftnessM;
				slideFactorRLtarg -= driftnessM;
				slideFactorRRtarg -= driftnessM;
			}
		}
		
		//go in reverse
		if(revDown == true){
			// Reversing while still rolling forward brakes first.
			if(srsVelocity > 0f){
				brakeDown = true;
			}
		}
		
		if(brakeDown == true){
			brakeFR += 1444f;
			brakeFL += 1444f;
			brakeRR += 1444f;
			brakeRL += 1444f;
		}
		
		// The handbrake lowers each target by 0.98, so 0.95 becomes -0.03 when nothing else
		// applies.
		if(handbrakeDown == true){
			brakeRR += 30f;
			brakeRL += 30f;
			slideFactorFLtarg -= 0.98f;
			slideFactorFRtarg -= 0.98f;
			slideFactorRLtarg -= 0.98f;
			slideFactorRRtarg -= 0.98f;
		}

		// Physics.gravity is global, so sticky mode changes gravity for every body in the scene.
		// With the default factor it is 9800 along the car's down axis.
		if(m_sticky == true){
			Vector3 stickyGravity = transform.up * -1f * m_stickyFactor;
			stickyGravity.Scale(new Vector3(9.8f, 9.8f, 9.8f));
			Physics.gravity = stickyGravity;
		}else{
			if(Physics.gravity.y != -9.8f){
				Physics.gravity = new Vector3(0f, -9.8f, 0f);
			}
		}
		suspensionFL.setBrakeTorque(brakeFL);
		suspensionFR.setBrakeTorque(brakeFR);
		suspensionRL.setBrakeTorque(brakeRL);
		suspensionRR.setBrakeTorque(brakeRR);

		// With an actual value of 0.95 and a target of 0.45, one step gives 0.95 + (0.45 - 0.95) /
		// 2 = 0.7.
		slideFactorFL = easeToward(slideFactorFLtarg, slideFactorFL);
		slideFactorFR = easeToward(slideFactorFRtarg, slideFactorFR);
		slideFactorRL = easeToward(slideFactorRLtarg, slideFactorRL);
		slideFactorRR = easeToward(slideFactorRRtarg, slideFactorRR);
		
		// Front wheels pass true and rear wheels pass false to setSidewaysStiffness.
		suspensionFL.setSidewaysStiffness (slideFactorFL, true);
		suspensionFR.setSidewaysStiffness (slideFactorFR, true);
		suspensionRL.setSidewaysStiffness (slideFactorRL, false);
		suspensionRR.setSidewaysStiffness (slideFactorRR, false);
		
		// The brake lights also come on while reversing.
		if(brakeLight1 != null){
			brakeLight1.enabled = ((brakeDown || handbrakeDown || revDown));
		}
		if(brakeLight2 != null){
			brakeLight2.enabled = ((brakeDown || handbrakeDown || revDown));
		}

		// Upside-down recovery is skipped in sticky mode, where the car may legitimately be
		// inverted.
		if(m_sticky == false){
		if(getRollDegrees() > 70f && getRollDegrees() < 290f){
			upsideDownCount ++;
			if(upsideDownCount > 20){
				setRollDegrees(0f);
				body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y + 0.5f, body.transform.localPosition.z);
			}
		}else{
			upsideDownCount = 0;
		}
		}
        }

	}

	
	/// <summary>
	/// Wraps a value into (-180, 180]; 370 becomes 10, 270 becomes -90, and -30 ends as -30 by way
	/// of 330.
	/// </summary>
	float fixAngle(float inAngle){
		while(inAngle > 360f){
			inAngle -= 360f;
		}
		while(inAngle < 0){
			inAngle += 360;
		}
		if(inAngle > 180f){inAngle -= 360f;}
		return inAngle;
	}

	/// <summary>
	/// Runs only while at least one main wheel is grounded. It pushes down in proportion to the
	/// square of the travel above m_suspensionRestValue.
	/// </summary>
	public void doCorrect(Suspension inSuspension){
		if(isGrounded == false)return;
		if(inSuspension.grounded == true)return;
		var angularVelocityLocal = body.transform.InverseTransformDirection(body.angularVelocity);

		if(inSuspension.getGrounded() == true){

			if(m_showSuspensionRestValue){
			Debug.Log(
				"restval: " + inSuspension.travelValues[0]);
			}
			// On the ground the excess is scaled by 100: a travel of 0.42 gives 0.1, then 10, then
			// 3000 * 100 = 300000, capped at 50000.
			var over = inSuspension.travelValues[0] - m_suspensionRestValue;
			if(over < 0){over = 0;}
			var ov = over * 100f;
			var pushForce = m_rollGround * ov * ov;
			pushForce = Mathf.Abs(pushForce);
			if(pushForce > 50000){pushForce = 50000;}
			if(pushForce < 0){pushForce = 0f;}
			Vector3 push = inSuspension.gameObject.transform.up * -1f * pushForce;
			body.AddForceAtPosition (push, inSuspension.lastHitPoint);
		}else
		if(isGrounded == true){

			// In the air the excess is not scaled, so the same 0.1 gives only 30. The force is
			// applied one unit below the wheel along the wheel's up axis.
			var over = inSuspension.travelValues[0] - m_suspensionRestValue;
			if(over < 0){over = 0;}
			var ov = over * 1f;
			var pushForce = m_rollAir * ov * ov;
			pushForce = Mathf.Abs(pushForce);
			if(pushForce > 50000){pushForce = 50000;}
			if(pushForce < 0){pushForce = 0f;}
			Vector3 push = transform.up * -1f * pushForce;
			body.AddForceAtPosition (push, inSuspension.transform.position-inSuspension.transform.up);
		}

	}
	
	/// <summary>
	/// Pushes down with m_rollGround times the square of the wrapped roll in degrees, with no cap;
	/// a 10-degree roll gives 300000. It logs for the front-left wheel.
	/// </summary>
	public void doCorrectX(Suspension inSuspension){
		if(inSuspension.getGrounded() == true){
			if(isGrounded == false){return;}		
			var over = fixAngle (getRollDegrees());
			var pushForce = m_rollGround * over * over;
			if(pushForce < 0){pushForce = 0f;}
			Vector3 push = inSuspension.gameObject.transform.up * -1f * pushForce;
			body.AddForceAtPosition (push, inSuspension.lastHitPoint);
			if(inSuspension == suspensionFL){
				Debug.Log ("ov " + pushForce);
				Debug.Log ("LD " + over);
			}
		}
	}
	
	public static bool playableState {
		get{
			// Reads Motorcycle_Controller.goodToGo and nothing from this car.
			return Motorcycle_Controller.goodToGo;
		}
	}
	/// <summary>
	/// Both grounded checks cover only the four main wheels; the optional rear pair is ignored.
	/// </summary>
	public bool isAllGrounded {
		get{
			return suspensionFL.getGrounded() && suspensionFR.getGrounded() && suspensionRL.getGrounded() && suspensionRR.getGrounded();
		}
	}
	public bool isGrounded {
		get{
			return suspensionFL.getGrounded() || suspensionFR.getGrounded() || suspensionRL.getGrounded() || suspensionRR.getGrounded();
		}
	}

	float getPitch(){//returns in radians
		Quaternion q = body.rotation;
		var pitch = Mathf.Atan2(2*q.y*q.z + 2*q.w*q.x, q.w*q.w - q.x*q.x - q.y*q.y + q.z*q.z);
		return pitch;
	}
	float getYaw(){//returns in radians
		Quaternion q = body.rotation;
		var yaw = Mathf.Asin(-2*q.x*q.z + 2*q.w*q.y);
		return yaw;
	}
	/// <summary>
	/// Computed from body.rotation with atan2 over quaternion components and returned in radians;
	/// getPitch and getYaw use the same approach.
	/// </summary>
	float getRoll(){//returns in radians
		Quaternion q = body.rotation;
		var roll = Mathf.Atan2(2*q.x*q.y + 2*q.w*q.z, q.w*q.w + q.x*q.x - q.y*q.y - q.z*q.z);
		return roll;
	}
	/// <summary>
	/// Rising toward the target takes a tenth of the gap per call and falling takes half, so grip
	/// is lost faster than it is regained.
	/// </summary>
	public float easeToward (float targ, float actual){
		var ret = actual;
		if(targ >= actual){
			ret += (targ - actual) / 10f;
		}else{
			ret += (targ - actual) / 2f;
		}
		return ret; 
	}

	/// <summary>
	/// Reports the front-left wheel only.
	/// </summary>
	public float getSidewaysSlip(){
		return suspensionFL.getSidewaysSlip();
	}
	/// <summary>
	/// Assigns inVec directly to body.angularVelocity, which Unity treats as world space.
	/// </summary>
	public void setLocalRotationSpeed(Vector3 inVec){
		body.angularVelocity = inVec;
	}
	public Vector3 getLocalRotationSpeed(){
		// Converts world angular velocity into the car's local axes.
		var rawSpin = body.transform.InverseTransformDirection(body.angularVelocity);
		return rawSpin;
	}
	/// <summary>
	/// Returns the local z Euler angle in the range 0 to 360.
	/// </summary>
	public float getRollDegrees(){
		var roll = transform.localEulerAngles.z;
		while(roll < 0){roll += 360f;}
		while(roll > 360f){roll -= 360f;}
		return roll;
	}
	public void setRollDegrees(float inDegrees){
		// Rotates by the difference; from 200 degrees to a target of 0 it adds -200.
		addRollDegrees(-getRollDegrees() + inDegrees);
	}
	public void addRollDegrees(float inDegrees){
    	// Multiplying on the right applies the turn about the car's own forward axis, and the
    	// result is written back as world Euler angles.
    	Quaternion rot_z = Quaternion.AngleAxis(inDegrees, Vector3.forward);
		var sp = body.rotation;
    	transform.eulerAngles = (sp * rot_z).eulerAngles;
	}
	public void turnOver(){
		// Chooses 0 when the roll is between 90 and 270 degrees, otherwise 180. The local Euler
		// angles are then zeroed, so the car ends level relative to its parent whichever roll was
		// set.
		if(getRollDegrees() > 90f && getRollDegrees() < 270f){
			setRollDegrees(0f);
		}else{
			setRollDegrees(180f);
		}
		transform.localPosition = transform.localPosition + new Vector3(0f,0.5f,0f);
		transform.localEulerAngles = new Vector3(0f,0f,0f);
		killVelocity();
	}
	
	public void killVelocity(){
		// Clears both linear and angular velocity.
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
	}
}
