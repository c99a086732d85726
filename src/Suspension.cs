using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives one wheel. The colliders added by susBubble sample the ground, and the closest contact
/// sets where the visible wheel, the shock shaft and the skid trail sit.
/// </summary>
public class Suspension : MonoBehaviour {
    public int myId;

    public GameObject suspensionShaft;
    public float suspensionShaftScale = 1.0f;
    float worldScaleAdjustment = 1.0f;

    public static Suspension debugItem = null;

    public float susWeight = 1.0f; // The physical weight of the 'each wheel' of this vehicle
    public float springVal = 10000.0f;
    float lastSpringVal = 4444f; // Used to determine if the values have been changed
    public float dampVal = 10f;

    // Vanity stuff
    public GameObject vanityObject; // This is the 'true' model object, for spinning
    public GameObject susBar; // This is the movable wheel base bar entity. Must be perpendicular to the axel direction

    public float susBarMultiplier = 0.2f; // The amount that the wheel base moves for inward/outward when 'reacting' to inverted deflection.
    public float susBarMinAngle = -8f; // The point that the wheel movement from inside stops (how far it can go in)
    public float susBarMaxAngle = -60f; // The 'upward' max for the wheels.

    Vector3 vanityStartPosition;

    float totalRotation;

    public float wheelRadius = 0.4f;
    public float fakeRadius = 0.4f; // The y position of the 'colliders' for my shit. Makes the wheel colliders sit _lower_ in contrast to the visible wheel

    public float maxTravel = 1.3f; // The 'max' amount traveled: how far, out of wheel height, can the wheel go. 
    public float maxFakeTravel = 0.5f; // This is the engaged/made up value for the travel when not grounded, so that the vanity system still makes the model go down.

    public bool grounded = false;
    public bool grounded2 = false;
    public List<WheelCollider> colliderArray;

    // ez profilng
    public List<float> travelValues = new List<float> { 0f, 0f, 0f, 0f, 0f };
    public float slipValue;

    // Shit for working out what the physical travel should be, based on the map terrain underneath
    public float shortestTravel;
    public int shortestTravelIndex;

    public float adjustedTravel;

    public List<float> travelStream = new List<float> { 0f, 0f, 0f };

    // toggles for the wheel rotation direction/model orientation
    public bool flipDecorativeWheel = false;

    // For the particle emitters that handle the skids
    public TrailRenderer skidz;

    public bool beenGrounded;
    public Vector3 lastHitPoint = Vector3.zero;
    public Vector3 lastHitNormal = Vector3.zero;

    /// <summary>
    /// The grounded flag
    /// </summary>
    bool mGrounded;
    /// <summary>
    /// The current steer
    /// </summary>
    float mSteerAngle;

    /// <summary>
    /// The last travel value
    /// </summary>
    float averagetravel;

    public void Start() {
    }

    public void Awake() {
        // vanityObject must be assigned before Awake, because init reads its transform straight
        // away.
        init(wheelRadius, vanityObject);
    }

    public void init(float _inRadius, GameObject _vanityObject) {
        // Set the up the vanity object
        vanityObject = _vanityObject;
        wheelRadius = _inRadius * 1f;

        // Save the start position so that stuffs
        vanityStartPosition = vanityObject.transform.localPosition;

        // debugItem is static, so it points at whichever Suspension ran init last.
        debugItem = this;

        lastSpringVal = springVal;
    }

    /// <summary>
    /// Initializes a wheel
    /// </summary>
    public void susBubble(int index, float xShift, float yShift) {
        // The list is created on first use, so susBubble works even when none was assigned.
        if (colliderArray == null) {
            colliderArray = new List<WheelCollider>();
        }

        GameObject _newBall = new GameObject("sub" + index.ToString());
        _newBall.transform.parent = transform;
        // xShift moves the collider along local z and yShift along local y. The names do not match
        // the axes.
        _newBall.transform.localPosition = Vector3.zero + new Vector3(0f, yShift, xShift);
        _newBall.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

        _newBall.layer = gameObject.layer;

        WheelCollider wc = _newBall.AddComponent<WheelCollider>();
        // Spring and damper are copied once, at creation. Changing springVal later does not reach
        // colliders that already exist.
        wc.suspensionSpring = new JointSpring() { spring = springVal, damper = dampVal };
        // The collider is sized by fakeRadius. Travel below subtracts wheelRadius, so the two
        // radii together decide how low the model sits.
        wc.radius = fakeRadius;
        wc.suspensionDistance = maxTravel;
        wc.mass = susWeight;

        colliderArray.Add(wc);
    }

    /// <summary>
    /// Finds the collider whose ground hit is closest along transform.up and turns that distance
    /// into adjustedTravel.
    /// </summary>
    public void getTravelValues() {
        adjustedTravel = maxFakeTravel;

        if (colliderArray != null) {
            shortestTravel = 1000f;
            // Defaults to the middle collider. Five colliders give index 2 and four give 2.
            // getRPM, getMotorTorque and getBrakeTorque read this index.
            shortestTravelIndex = Mathf.FloorToInt(colliderArray.Count * 0.5f);

            WheelHit _hit = new WheelHit();
            bool _isGrounded = false;
            // Loop through the array of colliders to find out the most shortened ground spring,
            // then calculate where the wheel should go
            for (int ci = 0; ci < colliderArray.Count; ci++) {
                // 66 marks a collider with no ground hit in travelValues.
                float _thisTravel = 66f;
                bool isg = colliderArray[ci].GetGroundHit(out _hit);

                if (isg) {
                    _isGrounded = true;
                    _thisTravel = (colliderArray[ci].transform.position - _hit.point).magnitude;
                    // Measured along the wheel's up axis only, so a contact off to one side counts
                    // no farther than one directly below.
                    _thisTravel = Vector3.Dot(colliderArray[ci].transform.position - _hit.point, transform.up);

                    // determine where the value is actually 'shorter':
                    if (_thisTravel < shortestTravel) {
                        shortestTravel = _thisTravel;
                        shortestTravelIndex = ci;
                        // slipValue comes only from the closest contact. When nothing is grounded
                        // it keeps its last value.
                        slipValue = _hit.sidewaysSlip;
                    }

                    // Debug points are kinda delicate so I update them separately.
                    lastHitPoint = _hit.point;
                    lastHitNormal = _hit.normal;
                }

                // travelValues has five entries, so more than five colliders would index past its
                // end.
                travelValues[ci] = _thisTravel;
            }

            // No grounded wheels found, my bad
            if (!_isGrounded) {
                shortestTravelIndex = Mathf.FloorToInt(colliderArray.Count * 0.5f);
                // With no contact the wheel hangs at maxFakeTravel, so the model still drops when
                // airborne.
                shortestTravel = maxFakeTravel;
            }

            // For example, a contact 0.9 away with radius 0.4 gives 0.5. Airborne with the
            // defaults gives 0.5 - 0.4 = 0.1.
            adjustedTravel = shortestTravel - wheelRadius;

            mGrounded = _isGrounded;
        }
    }

    /// <summary>
    /// Gets the grounded.
    /// </summary>
    /// <returns><c>true</c>, if grounded was gotten, <c>false</c> otherwise.</returns>
    public bool getGrounded() {
        return mGrounded;
    }

    /// <summary>
    /// Sets the steer angle
    /// </summary>
    /// <param name="inVal">In value.</param>
    public void setSteerAngle(float inVal) {
        mSteerAngle = inVal;
    }

    /// <summary>
    /// Gets the steer angle
    /// </summary>
    /// <returns>The steer angle.</returns>
    public float getSteerAngle() {
        return mSteerAngle;
    }

    public float getSidewaysSlip() {
        return slipValue;
    }

    /// <summary>
    /// Sets the motor torque.
    /// </summary>
    /// <param name="inVal">In value.</param>
    public void setMotorTorque(float inVal) {
        if (colliderArray != null) {
            for (int ci = 0; ci < colliderArray.Count; ci++) {
                // Every collider receives the full torque value. It is not split between them.
                colliderArray[ci].motorTorque = inVal;
            }
        }
    }

    public float getRPM() {
        if (colliderArray != null) {
            return colliderArray[shortestTravelIndex].rpm;
        }

        return 0f;
    }

    public float getMotorTorque() {
        if (colliderArray != null) {
            return colliderArray[shortestTravelIndex].motorTorque;
        }

        return 0f;
    }

    /// <summary>
    /// Sets the brake torque.
    /// </summary>
    /// <param name="inVal">In value.</param>
    public void setBrakeTorque(float inVal) {
        if (colliderArray != null) {
            for (int ci = 0; ci < colliderArray.Count; ci++) {
                colliderArray[ci].brakeTorque = inVal;
            }
        }
    }

    public float getBrakeTorque() {
        if (colliderArray != null) {
            return colliderArray[shortestTravelIndex].brakeTorque;
        }

        return 0f;
    }

    /// <summary>
    /// Gets the travel.
    /// </summary>
    /// <returns>The travel.</returns>
    public float getTravel() {
        return adjustedTravel;
    }

    public float getTravelAverage() {
        return averagetravel;
    }

    public void setSidewaysStiffness(float inVal, bool front) {
        if (colliderArray != null) {
        }
    }


    public bool tOnce;
    bool skiddingOn;
    int skidStopCount = -1;

    /// <summary>
    /// Tick this instance.
    /// </summary>
    public void tick() {
        // colliderArray must hold at least one collider before the first tick.
        springVal = colliderArray[0].suspensionSpring.spring;

        foreach (WheelCollider wc in colliderArray) {

            JointSpring js = new JointSpring();
            js.spring = wc.suspensionSpring.spring;
            js.damper = wc.suspensionSpring.damper;
            js.targetPosition = wc.suspensionSpring.targetPosition;
            wc.suspensionSpring = js;
            wc.suspensionDistance = wc.suspensionDistance;
            wc.forceAppPointDistance = wc.forceAppPointDistance;
            WheelFrictionCurve wfc = wc.forwardFriction;
            wc.forwardFriction = wfc;
            WheelFrictionCurve wfc2 = wc.sidewaysFriction;
            wc.sidewaysFriction = wfc2;
        }

        lastSpringVal = springVal;

        // Ground is sampled only on every other tick. adjustedTravel and mGrounded hold their
        // values in between.
        if (!tOnce) {
            getTravelValues();
        }

        tOnce = !tOnce;
            
        // The wheel itself is rotated globally around the y world axis
        gameObject.transform.localEulerAngles = new Vector3(0f, mSteerAngle, 0f);

        // So is the wheel collider, so that it 'wont fall off'
        foreach (WheelCollider wc in colliderArray) {
            wc.steerAngle = mSteerAngle;
        }


        if (vanityObject != null) {
            // Moving average of the last three adjustedTravel values: 0.1, 0.2 and 0.3 give 0.2.
            // It advances every tick while sampling runs every other tick, so entries often
            // repeat.
            travelStream.RemoveAt(0);
            travelStream.Add(adjustedTravel);
            float _foldTotal = 0f;
            for (int ji = 0; ji < travelStream.Count; ji++) {
                _foldTotal += travelStream[ji];
            }
            _foldTotal /= travelStream.Count;

            averagetravel = _foldTotal;

            // lateTick reads this, so it must run after tick in the same frame.
            cachedWheelPosition = _foldTotal / worldScaleAdjustment;

            float xyz = adjustedTravel * -1f;


            // The visible wheel follows the raw travel, while the shaft and the skid trail use the
            // average.
            vanityObject.transform.localPosition = Vector3.up * xyz;

            // Determine skid state
            if (skidz != null) {
                // Hysteresis. Skidding starts above 1.5 and stops below 0.55. Slip in between
                // keeps the current state.
                float _slip = Mathf.Abs(getSidewaysSlip());
                if (skiddingOn) {
                    if (_slip < 0.55) {
                        skiddingOn = false;
                        // After a skid ends the counter runs 30 ticks. At 10 the trail time drops
                        // to 0.1 so it fades. It reaches -1 after 31 ticks.
                        skidStopCount = 30;
                    }
                } else {
                    if (_slip > 1.5f) {
                        skiddingOn = true;
                        skidz.time = 2f;
                    }
                }

                if (skidStopCount > -1) {
                    skidStopCount--;
                    if (skidStopCount == 10) {
                        skidz.time = 0.1f;
                    }
                }
                bool _particblock = false;
                if (!getGrounded() || !skiddingOn) {
                    _particblock = true;
                }
                // During the countdown the trail is left wherever it is, neither reparented nor
                // parked.
                if (skiddingOn || (!skiddingOn && skidStopCount == -1)) {
                    if (!_particblock) {
                        skidz.transform.parent = transform;
                        skidz.transform.localPosition = Vector3.zero - new Vector3(0f, ((_foldTotal) / worldScaleAdjustment) + 0.4f, 0f);
                        skidz.enabled = true;
                    } else {
                        // With no parent, localPosition is the world position, so this parks the
                        // trail 100 units below the wheel.
                        skidz.transform.parent = null;
                        skidz.transform.localPosition = transform.position + new Vector3(0f, -100f, 0f);
                        skidz.enabled = false;
                    }
                }
                // This last assignment wins over the ones above, so enabled depends only on skid
                // state and the countdown, not on grounding.
                skidz.enabled = skiddingOn || skidStopCount > -1;
            }

        }

        if (vanityObject != null) {
            float wheelMotion = colliderArray[shortestTravelIndex].rpm;
            // rpm times 6 gives degrees per second. For example, 100 rpm over 0.02 s turns 12
            // degrees.
            float _deltaTime = wheelMotion * 6f * Time.deltaTime;
            totalRotation += _deltaTime;

            vanityObject.transform.localEulerAngles = new Vector3(totalRotation, 0f, 0f);
            if (flipDecorativeWheel) {
                // Flipped wheels spin the other way and face backwards through the 180 degree yaw.
                vanityObject.transform.localEulerAngles = new Vector3(-totalRotation, 180f, 0f);
            }
        }
    }

    // A new function because the participating fork needed to run later on


    float cachedWheelPosition;

    /// <summary>
    /// Uses cachedWheelPosition and totalRotation from tick. forkObject is needed whenever susBar
    /// is set.
    /// </summary>
    public void lateTick(GameObject forkObject) {
        if (susBar) {
            // The 'wheel bar' must be as close to perpindicular to the axel orientation as possible
            // It betters if its -just- inline with the axel orientation.
            susBar.transform.LookAt(forkObject.transform);
            // LookAt resets the rotation on every call, so this added roll does not accumulate.
            susBar.transform.localEulerAngles += new Vector3(0f, 0f, flipDecorativeWheel ? -totalRotation : totalRotation);
        }

        if (suspensionShaft) {
            float _currentXPos = suspensionShaft.transform.localPosition.x;

            float newYPos = -cachedWheelPosition;
            float newZPos = 0f;

            suspensionShaft.transform.localPosition = new Vector3(_currentXPos, newYPos, newZPos);

            float unsquishYScaleModifier = 0.8f; // This figure always at 0.8

            float shaftScaleDivisor = 1.04f; // Wtf why is this figure here
            // For example, a cached value of 0.2 gives (0.8 + 0.2) / 1.04 ≈ 0.96, which is then
            // scaled by suspensionShaftScale.
            float _newScaleValue = (unsquishYScaleModifier + (cachedWheelPosition)) / shaftScaleDivisor;
            _newScaleValue *= suspensionShaftScale;
            suspensionShaft.transform.localScale = new Vector3(1f, _newScaleValue, 1f);
        }
    }

    public void FixedUpdate() {
    }
}
