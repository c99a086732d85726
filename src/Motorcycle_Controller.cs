using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's aircraft, on the "planeglobal" prefab that LevelManager spawns once the level has
/// loaded. It flies from ControlHandler while a level is playing: the throttle above its middle
/// (0.5) climbs and below it sinks, the joystick moves it forward, back and sideways relative to
/// its heading, and the rotate buttons turn it. Each control sets a speed the body is steered
/// towards; the engine's rigidbody integration moves it. On the driving level the jeep is driven
/// instead and the aircraft only waits where it started.
/// </summary>
public class Motorcycle_Controller : MonoBase
{
	public static Motorcycle_Controller self;
	public static Motorcycle_Controller playerCar;
	/// <summary>
	/// Height of the aircraft, its y position.
	/// </summary>
	public static float altitude = 0f;
	/// <summary>
	/// Per-level times; the levels carry their own (DeleteTestStuff.timeAlloted), so this is empty.
	/// </summary>
	public static float[] timeArray = new float[0];
	public static float timeAllowed = 120f;
	/// <summary>
	/// Counts down from timeAllowed while the aircraft flies, and stops at 0.
	/// </summary>
	public static float timeLeft = 120f;
	
	static bool ready = false;
	
	/// <summary>
	/// True from warmStart until the aircraft crashes, finishes or is destroyed.
	/// </summary>
	public static bool goodToGo
	{
		get
		{
			return ready && self != null;
		}
	}
	
	public GameObject magnetObject;
	public GameObject wreckingBall;
	
	public float climbSpeed = 6f;
	public float moveSpeed = 14f;
	/// <summary>
	/// Degrees a second while a rotate button is held.
	/// </summary>
	public float turnSpeed = 90f;
	/// <summary>
	/// How quickly the body takes up the speed the controls ask for, per second.
	/// </summary>
	public float response = 3f;
	
	public bool onGround = false;
	public bool onWater = false;
	public float enginePercentCombined = 0f;
	public float timeSinceStart = 0f;
	
	bool registered = false;
	Vector3 startPosition;
	Quaternion startRotation;
	Vector3 magnetRest;
	Vector3 wreckingBallRest;
	bool paused = false;
	Vector3 pausedVelocity;
	bool pausedKinematic;
	List<Collider> contacts = new List<Collider>();
	
	public Rigidbody body
	{
		get
		{
			return thisBody;
		}
	}
	
	void Awake()
	{
		self = this;
		ready = false;
		magnetRest = magnetObject.transform.localPosition;
		wreckingBallRest = wreckingBall.transform.localPosition;
	}
	
	/// <summary>
	/// Readies the aircraft at the level's start, stopped. The first call for this aircraft also
	/// picks that start, hangs the magnet or wrecking ball on their levels, tells LevelManager the
	/// aircraft has loaded and shows the controls. Game_Tutorial calls it again on each tick of its
	/// opening, which holds the aircraft at the start.
	/// </summary>
	public void warmStart()
	{
		self = this;
		playerCar = this;
		ready = true;
		timeSinceStart = 0f;
		
		if(!registered)
		{
			findStart();
		}
		transform.position = startPosition;
		transform.rotation = startRotation;
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
		// On the driving level the aircraft is not flown, so it is held where it is.
		if(!paused)
		{
			body.isKinematic = LevelManager.isDriving;
		}
		
		if(!registered)
		{
			registered = true;
			Persistent.crash_reason = Persistent.CRASH_REASON_CRASH;
			magnetObject.SetActive(DeleteTestStuff.current != null && DeleteTestStuff.current.isMagnet);
			wreckingBall.SetActive(DeleteTestStuff.current != null && DeleteTestStuff.current.isNudge);
			LevelManager.RegisterBikeDidLoad();
			ControlHandler.showControls(true);
		}
	}
	
	/// <summary>
	/// Free play after a mission returns to where the aircraft last stood still there; after a
	/// crash there (LevelManager sets resetPositionWhenReturningToFreeplay) or on any other level
	/// it starts at the level's "airport_start" point, or where the prefab put it if the level has
	/// none.
	/// </summary>
	void findStart()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
		if(LevelManager.isFreeplay && !DeleteTestStuff.resetPositionWhenReturningToFreeplay)
		{
			startPosition = DeleteTestStuff.lastGoodPosition;
			startRotation = Quaternion.Euler(DeleteTestStuff.lastGoodRotation);
			return;
		}
		if(DeleteTestStuff.current != null)
		{
			GameObject start = AirportManager.findInTransform(DeleteTestStuff.current.transform, "airport_start");
			if(start != null)
			{
				startPosition = start.transform.position;
				startRotation = start.transform.rotation;
			}
		}
	}
	
	void FixedUpdate()
	{
		altitude = transform.position.y;
		refreshContacts();
		
		if(!LevelManager.playing || !goodToGo || paused || LevelManager.isDriving)
		{
			enginePercentCombined = 0f;
			return;
		}
		
		timeSinceStart += Time.deltaTime;
		timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
		
		// The tutorial holds the throttle full up while it waits for the climb.
		float lift = Game_Tutorial.forceAccel ? 1f : ControlHandler.throttleAmount;
		enginePercentCombined = lift;
		
		float push = 0f;
		if(ControlHandler.upDown) push = ControlHandler.vertAmount;
		if(ControlHandler.downDown) push = -ControlHandler.vertAmount;
		float side = 0f;
		if(ControlHandler.rightDown) side = ControlHandler.horzAmount;
		if(ControlHandler.leftDown) side = -ControlHandler.horzAmount;
		// Reverse gear turns the push round while on the ground or water.
		if(!ControlHandler.gear_forwards && onGround)
		{
			push = -push;
		}
		
		Vector3 ahead = transform.forward;
		ahead.y = 0f;
		ahead.Normalize();
		Vector3 right = Vector3.Cross(Vector3.up, ahead);
		
		Vector3 want = (ahead * push + right * side) * moveSpeed;
		if(ControlHandler.brakeDown)
		{
			want = Vector3.zero;
		}
		want.y = (lift - 0.5f) * 2f * climbSpeed;
		
		Vector3 steer = (want - body.velocity) * response;
		if(body.useGravity)
		{
			steer -= Physics.gravity;
		}
		body.AddForce(steer, ForceMode.Acceleration);
		
		// Only turning about the vertical is kept; without a rotate button it dies away, so a
		// push from elsewhere (Game_Seaplane's docking) still turns it.
		Vector3 spin = body.angularVelocity;
		spin.x = 0f;
		spin.z = 0f;
		if(ControlHandler.rotLeftDown)
		{
			spin.y = -turnSpeed * Mathf.Deg2Rad;
		}
		else if(ControlHandler.rotRightDown)
		{
			spin.y = turnSpeed * Mathf.Deg2Rad;
		}
		else
		{
			spin.y *= 0.9f;
		}
		body.angularVelocity = spin;
		
		// Standing still in free play marks a good place to come back to.
		if(LevelManager.isFreeplay && onGround && body.velocity.magnitude < 0.2f)
		{
			DeleteTestStuff.lastGoodPosition = transform.position;
			DeleteTestStuff.lastGoodRotation = transform.eulerAngles;
			DeleteTestStuff.resetPositionWhenReturningToFreeplay = false;
		}
	}
	
	/// <summary>
	/// A collider is listed once for each of the aircraft's colliders touching it (the gear and the
	/// wrecking ball), so it stays listed until the last of them leaves it.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		contacts.Add(collision.collider);
		refreshContacts();
	}
	
	void OnCollisionExit(Collision collision)
	{
		contacts.Remove(collision.collider);
		refreshContacts();
	}
	
	/// <summary>
	/// onGround while touching anything solid, onWater while one of those is tagged "Water".
	/// Colliders destroyed while touching are forgotten.
	/// </summary>
	void refreshContacts()
	{
		contacts.RemoveAll(c => c == null);
		onGround = contacts.Count > 0;
		onWater = contacts.Exists(c => c.gameObject.tag == "Water");
	}
	
	/// <summary>
	/// Leaving the play area fails the level.
	/// </summary>
	public void outNoFlyZone()
	{
		if(!LevelManager.playing || !goodToGo)
		{
			return;
		}
		Persistent.crash_reason = Persistent.CRASH_REASON_OOB;
		Moo_LevelFailed.reasonString = "You left the mission area!";
		LevelManager.LevelCrash();
	}
	
	/// <summary>
	/// The controls let go of the aircraft and it falls.
	/// </summary>
	public static void setCrashed()
	{
		ready = false;
	}
	
	/// <summary>
	/// The controls let go of the aircraft and it stays where it is.
	/// </summary>
	public static void setFinished()
	{
		ready = false;
		if(self != null)
		{
			self.body.velocity = Vector3.zero;
			self.body.angularVelocity = Vector3.zero;
			self.body.isKinematic = true;
		}
	}
	
	/// <summary>
	/// Holds the aircraft still while the back screen is up; unpause lets it go on as it was.
	/// </summary>
	public static void pause()
	{
		if(self == null || self.paused)
		{
			return;
		}
		self.paused = true;
		self.pausedVelocity = self.body.velocity;
		self.pausedKinematic = self.body.isKinematic;
		self.body.isKinematic = true;
	}
	
	public static void unpause()
	{
		if(self == null || !self.paused)
		{
			return;
		}
		self.paused = false;
		self.body.isKinematic = self.pausedKinematic;
		self.body.velocity = self.pausedVelocity;
	}
	
	/// <summary>
	/// Stills what hangs below the aircraft: the magnet and the wrecking ball go back to where they
	/// hang at rest while still attached, and stop moving.
	/// </summary>
	public static void doStopDangling()
	{
		if(self == null)
		{
			return;
		}
		self.stopHanging(self.magnetObject, self.magnetRest);
		self.stopHanging(self.wreckingBall, self.wreckingBallRest);
	}
	
	void stopHanging(GameObject inObject, Vector3 inRest)
	{
		if(inObject.transform.parent == transform)
		{
			inObject.transform.localPosition = inRest;
		}
		Rigidbody rb = inObject.GetComponent<Rigidbody>();
		if(rb != null)
		{
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// The aircraft an object belongs to: the first Motorcycle_Controller on it or up its parents.
	/// </summary>
	public static Motorcycle_Controller getMCFromParent(GameObject inObject)
	{
		Transform t = inObject.transform;
		while(t != null)
		{
			Motorcycle_Controller mc = t.GetComponent<Motorcycle_Controller>();
			if(mc != null)
			{
				return mc;
			}
			t = t.parent;
		}
		return null;
	}
}
