/*
 * Sets up a level's scripted vehicles once, on the first LateUpdate after the level loads. It
 * first copies inspector settings (timer, rain, intro and tutorial flags) into shared statics. It
 * then takes the six named jeep and lorry objects through a fixed sequence: detach, waypoint
 * assignment, placement, optional transport setup, pause lists and looping. Every helper looks
 * vehicles up by name through cachedFind. cachedFind fills a static cache of the six objects on
 * the first successful search and otherwise falls back to a scene-wide search. Awake records the
 * instance as pending and Start as current; cleanup strips grabbing components and disables the AI
 * and car scripts on all six vehicles.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeleteTestStuff : MonoBehaviour
{
	public static bool resetPositionWhenReturningToFreeplay = true;
	public static Vector3 lastGoodPosition = Vector3.up * 40f;
	public static Vector3 lastGoodRotation = Vector3.zero;
	public bool heavyReturn;
	public float heavyReturnHeight = 40f;
	public float heavyReturnRaidus = 15f;
	public bool doingHeavyReturn;
	public bool backWithinHeavyReturnDistance;
	public bool doHeavy_intro;
	public bool doHeavy_dropping;
	public bool doHeavy_dropzone;
	public bool doHeavy_land;
	public bool targetIncrement;
	public bool registerVehiclesImmediately = true;
	public List<GameObject> altDropPoints = new List<GameObject>();
	/// <summary>
	/// Reset to null on every level setup and set to static_jeep_1 only when isDrive is on.
	/// </summary>
	public static GameObject driveObject;
	public static DeleteTestStuff current;
	/// <summary>
	/// Set in Awake, so it names the newest instance before Start replaces current.
	/// </summary>
	public static DeleteTestStuff pending;
	public float timeAlloted = 120f;
	public float dayNight = 1f;
	public bool skyDay = true;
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
	public List<string> targetString = new List<string>();
	public List<GameObject> targetObjects = new List<GameObject>();
	public List<GameObject> landingObject = new List<GameObject>();
	/// <summary>
	/// Passed to AIDriver.setWaypointString; an empty path leaves the vehicle's AIDriver and
	/// CarScript enabled states untouched by setWaypoint.
	/// </summary>
	public string pathJeep1 = string.Empty;
	public string pathJeep2 = string.Empty;
	public string pathJeep3 = string.Empty;
	public string pathLorry1 = string.Empty;
	public string pathLorry2 = string.Empty;
	public string pathLorry3 = string.Empty;
	/// <summary>
	/// Handed to AIDriver.pauseForItem by reference, so later edits to these lists are seen by the
	/// driver.
	/// </summary>
	public List<int> jeep1PauseForItem = new List<int> ();
	public List<int> jeep2PauseForItem = new List<int> ();
	public List<int> jeep3PauseForItem = new List<int> ();
	public List<int> lorry1PauseForItem = new List<int> ();
	public List<int> lorry2PauseForItem = new List<int> ();
	public List<int> lorry3PauseForItem = new List<int> ();
	public bool loopJeep1 = true;
	public bool loopJeep2 = true;
	public bool loopJeep3 = true;
    public bool loopLorry1 = true;
    public bool loopLorry2 = true;
    public bool loopLorry3 = true;
	public bool doShowIntro;
	public bool doShowTutorial;
	public bool doForceShowExit;
	public bool doForceShowDropzone;
	public static bool showIntro = false;
	public static bool showTutorial = false;
	public static bool forceShowExit = false;
	public static bool forceShowDropzone = false;
	public bool doHideWalkway;
	public bool doHideOtherWalkway;
	public static float lastLevelTime = 0f;
	public bool isTutorial;
	public bool isRescue;
	public bool isMissile;
	public bool isSeaplane;
	public bool isHoopy;
    public bool isTransport;
    public bool isMagnet;
	public bool isNudge;
	public bool isDrive;
	public bool isHerc;
	public bool hercUsesDropPoint;
	public bool hercAlsoMissile;
	public bool fasterTransportDrops;
	public bool startEarly;
	public bool enableRain;
	public bool weatherEnableLightning;
	public bool skyNight;
	public bool openDoorOnPickup;
	public bool openDoorOnDropoff;
	public string alternatePickupMessage = string.Empty;
	public bool useAlternatePickupMessage;
	public bool jeep1Carried;
	public bool jeep2Carried;
	public bool jeep3Carried;
	/// <summary>
	/// Filled in LateUpdate from child objects named area_*_pos; a null result makes setVPos hide
	/// that vehicle below the scene.
	/// </summary>
	[HideInInspector] public GameObject posJeep1;
	[HideInInspector] public GameObject posJeep2;
	[HideInInspector] public GameObject posJeep3;
	[HideInInspector] public GameObject posLorry1;
	[HideInInspector] public GameObject posLorry2;
	[HideInInspector] public GameObject posLorry3;
	/// <summary>
	/// Guards the one-time setup in LateUpdate.
	/// </summary>
	private bool didSet;
	/// <summary>
	/// Becomes true only once static_jeep_1 has been found; the other five cached fields are not
	/// checked.
	/// </summary>
	public static bool hasPrecached = false;
	public static GameObject staticJeep1;
	public static GameObject staticJeep2;
	public static GameObject staticJeep3;
	public static GameObject staticLorry1;
	public static GameObject staticLorry2;
	public static GameObject staticLorry3;
	
	void Awake()
	{
		pending = this;
	}
	
	void Start()
	{
        // current is set even when the object then destroys itself below.
        current = this;
        // this shouldn't happen, but just in case...
        if (!LevelManager.has_selected_one_level)
        {
            Destroy(gameObject);
        }
	}
	
	void LateUpdate()
	{
		// Setup runs in the first LateUpdate rather than Start, so it happens after the Update
		// calls of that frame.
		if(didSet == false)
		{
			lastLevelTime = Time.time;
			didSet = true;
			// this is a flag so the UI will know that the level has finished loading (the UI isn't loaded until the level is finished)
			LevelManager.RegisterLevelDidLoad();
			if((LevelManager.currentLevelID > -1) && (LevelManager.currentLevelID < Motorcycle_Controller.timeArray.Length))
			{
			}
			// The timer starts full, e.g. with the default 120 both timeAllowed and timeLeft
			// become 120.
			Motorcycle_Controller.timeAllowed = timeAlloted;
			Motorcycle_Controller.timeLeft = Motorcycle_Controller.timeAllowed;
			showIntro = doShowIntro;
			showTutorial = doShowTutorial;
			forceShowExit = doForceShowExit;
			forceShowDropzone = doForceShowDropzone;
			CameraFollow2D.enableRain(enableRain);
			int startTarget1 = 0;
			int startTarget2 = 0;
			int startTarget3 = 0;
			// Staggers starting waypoint indices: vehicle 1 starts at target 2, vehicle 2 at 1,
			// vehicle 3 at 0. A jeep and a lorry with the same number share a start index.
			if(targetIncrement)
			{
				startTarget1 = 2;
				startTarget2 = 1;
				startTarget3 = 0;
			}
			// Detaches any jeep left parented to a lorry and gives it a fresh non-kinematic
			// Rigidbody before paths and positions are reset; transport setup may parent it again
			// below.
			unparentJeep("static_jeep_1");
			unparentJeep("static_jeep_2");
			unparentJeep("static_jeep_3");
			setWaypoint("static_jeep_1", pathJeep1, startTarget1);
			setWaypoint("static_jeep_2", pathJeep2, startTarget2);
			setWaypoint("static_jeep_3", pathJeep3, startTarget3);
			setWaypoint("static_lorry_1", pathLorry1, startTarget1);
			setWaypoint("static_lorry_2", pathLorry2, startTarget2);
			setWaypoint("static_lorry_3", pathLorry3, startTarget3);
			posJeep1 = AirportManager.findInTransform(transform, "area_jeep1_pos");
			posJeep2 = AirportManager.findInTransform(transform, "area_jeep2_pos");
			posJeep3 = AirportManager.findInTransform(transform, "area_jeep3_pos");
			posLorry1 = AirportManager.findInTransform(transform, "area_lorry1_pos");
			posLorry2 = AirportManager.findInTransform(transform, "area_lorry2_pos");
			posLorry3 = AirportManager.findInTransform(transform, "area_lorry3_pos");
			// The fallback depths keep hidden vehicles apart, e.g. without area_lorry3_pos,
			// static_lorry_3 is parked at (0, -120, 0) and deactivated.
			setVPos("static_jeep_1", posJeep1, registerVehiclesImmediately, 20f);
			setVPos("static_jeep_2", posJeep2, registerVehiclesImmediately, 40f);
			setVPos("static_jeep_3", posJeep3, registerVehiclesImmediately, 60f);
			setVPos("static_lorry_1", posLorry1, registerVehiclesImmediately, 80f);
			setVPos("static_lorry_2", posLorry2, registerVehiclesImmediately, 100f);
			setVPos("static_lorry_3", posLorry3, registerVehiclesImmediately, 120f);
            // Each name in targetString is matched with the placeholder at the same index in
            // targetObjects. The real vehicle takes the placeholder's pose and replaces it in the
            // list. targetObjects must be at least as long as targetString, and a name that is not
            // found leaves its placeholder in place.
            if(isTransport)
            {
                for (int x = 0; x < targetString.Count; x++)
                {
                    GameObject find_target = cachedFind(targetString[x]);
                    if (find_target != null)
                    {
                        GameObject placeholder = targetObjects[x];
                        // Added before parentJeep, which reads Game_Grabbing from the jeep without
                        // a null check.
                        find_target.AddComponent<Game_Grabbing>();
                        targetObjects[x] = find_target;
                        enableStatic(find_target);
                        if (jeep1Carried)
                        {
                            if (targetString[x] == "static_jeep_1")
                            {
                                parentJeep("static_jeep_1", "static_lorry_1");
                            }
                        }
                        if (jeep2Carried)
                        {
                            if (targetString[x] == "static_jeep_2")
                            {
                                parentJeep("static_jeep_2", "static_lorry_2");
                            }
                        }
                        if (jeep3Carried)
                        {
                            if (targetString[x] == "static_jeep_3")
                            {
                                parentJeep("static_jeep_3", "static_lorry_3");
                            }
                        }
                        // The pose is copied after parenting, so a carried jeep sits at the
                        // placeholder's world pose and then moves with its lorry.
                        find_target.transform.position = placeholder.transform.position;
                        find_target.transform.rotation = placeholder.transform.rotation;
                    }
                }
                // Only fills landing objects that are still unset; landingObject must have an
                // entry for every index of targetObjects that holds a Game_Grabbing.
                for(int x = 0; x < targetObjects.Count; x++)
                {
                    Game_Grabbing gg = targetObjects[x].GetComponent<Game_Grabbing>();
                    if(gg != null)
                    {
                        if(gg.landingObject == null)
                        {
                            gg.landingObject = landingObject[x];
                        }
                    }
                }
			}
			setPauseList("static_jeep_1", jeep1PauseForItem);
			setPauseList("static_jeep_2", jeep2PauseForItem);
			setPauseList("static_jeep_3", jeep3PauseForItem);
			setPauseList("static_lorry_1", lorry1PauseForItem);
			setPauseList("static_lorry_2", lorry2PauseForItem);
			setPauseList("static_lorry_3", lorry3PauseForItem);
			setLooping("static_jeep_1", loopJeep1);
			setLooping("static_jeep_2", loopJeep2);
			setLooping("static_jeep_3", loopJeep3);
			setLooping("static_lorry_1", loopLorry1);
			setLooping("static_lorry_2", loopLorry2);
			setLooping("static_lorry_3", loopLorry3);
			driveObject = null;
			// In drive levels the camera follows jeep 1 and its path is cleared so the AI does not
			// steer it. The throttle stick is pushed up.
			if(isDrive)
			{
				GameObject jeep = cachedFind("static_jeep_1");
				driveObject = jeep;
				CameraFollow2D.updatePositions(jeep.transform, jeep.transform.FindChild("posTarg"), false, jeep.transform.FindChild("posTargFixed"));
				setWaypoint("static_jeep_1", string.Empty);
				ControlHandler.self.throttleStick.pushup(true);
			}
			// A stored levelMax above the current ID counts as a repeat. One general event is
			// logged, plus one event for each level-type flag that is set, so several type events
			// can be logged.
			if(PlayerPrefs.GetInt("levelMax", 0) > LevelManager.currentLevelID)
			{
				GoogleAnalytics.Instance.LogEvent("User repeated level: " + LevelManager.currentLevelID);
				if(isDrive == true)
				{
					GoogleAnalytics.Instance.LogEvent("User repeated level Type: Driving");
				}
				if(isHoopy == true)
				{
					GoogleAnalytics.Instance.LogEvent("User repeated level Type: Hoops");
				}
				if(isMagnet == true)
				{
					GoogleAnalytics.Instance.LogEvent("User repeated level Type: Magnet");
				}
				if(isMissile == true)
				{
					GoogleAnalytics.Instance.LogEvent("User repeated level Type: Missile");
				}
				if(isNudge == true)
				{
					GoogleAnalytics.Instance.LogEvent("User repeated level Type: Nudge");
				}
				if(isRescue == true)
				{
					GoogleAnalytics.Instance.LogEvent("User repeated level Type: Rescue");
				}
				if(isTransport == true)
				{
					GoogleAnalytics.Instance.LogEvent("User repeated level Type: Transport");
				}
				if(isTutorial == true)
				{
					GoogleAnalytics.Instance.LogEvent("User repeated level Type: Tutorial");
				}
			}
		}
	}
	
	public static void cleanup()
	{
		cleanStatic("static_jeep_1");
		cleanStatic("static_jeep_2");
		cleanStatic("static_jeep_3");
		cleanStatic("static_lorry_1");
		cleanStatic("static_lorry_2");
		cleanStatic("static_lorry_3");
	}
	
	public static void cleanStatic(string inString)
	{
		// DestroyImmediate removes the grab component at once, so a later AddComponent in the same
		// frame does not find an old one still attached.
		GameObject go = cachedFind(inString);
		if(go != null)
		{
			if(go.GetComponent<Game_Grabbing>() != null)
			{
				DestroyImmediate(go.GetComponent<Game_Grabbing>());
			}
			enableStatic(go, false);
		}
	}
	
	/// <summary>
	/// Either component may be missing and is then skipped; go itself must not be null.
	/// </summary>
	public static void enableStatic(GameObject go, bool inVal = true)
	{
		AIDriver aid = go.GetComponent<AIDriver>();
		if(aid != null)
		{
			aid.enabled = inVal;
		}
		CarScript cs = go.GetComponent<CarScript>();
		if(cs != null)
		{
			cs.enabled = inVal;
		}
	}
	
	public static void parentJeep(string inJeep, string inParent)
	{
		GameObject goJeep = DeleteTestStuff.cachedFind(inJeep);
		GameObject goParent = DeleteTestStuff.cachedFind(inParent);
		if((goJeep != null) && (goParent != null))
		{
			Game_Grabbing gg = goJeep.GetComponent<Game_Grabbing>();
			gg.carriedBy = inParent;
			// Removing the Rigidbody lets the jeep follow the lorry's transform instead of being
			// simulated on its own.
			Rigidbody rb = goJeep.GetComponent<Rigidbody>();
			if(rb != null)
			{
				DestroyImmediate(rb);
			}
			goJeep.transform.parent = goParent.transform;
		}
	}
	
	/// <summary>
	/// Counterpart of parentJeep: it adds or resets a Rigidbody (mass 1, no drag, gravity on,
	/// interpolated) and moves the object back to the scene root.
	/// </summary>
	public static void unparentJeep(string inObject)
	{
		GameObject goObject = DeleteTestStuff.cachedFind(inObject);
		if(goObject != null)
		{
			Rigidbody rb = goObject.GetComponent<Rigidbody>();
			if(rb == null)
			{
				rb = goObject.AddComponent<Rigidbody>();
			}
			rb.mass = 1f;
			rb.drag = 0f;
			rb.useGravity = true;
			rb.isKinematic = false;
			rb.interpolation = RigidbodyInterpolation.Interpolate;
			goObject.transform.parent = null;
		}
	}
	
	public static void setWaypoint(string inObject, string inWaypoint, int increment = 0)
	{
		GameObject goObject = DeleteTestStuff.cachedFind(inObject);
		if(goObject != null)
		{
			// Expects an AIDriver on the object. The waypoint index is reset on every call,
			// including calls with an empty path.
			AIDriver aid = goObject.GetComponent<AIDriver>();
			aid.setWaypointString(inWaypoint);
			aid.currentTarget = increment;
			aid.setSmokeState(false);
            if (inWaypoint != string.Empty)
            {
                enableStatic(goObject);
            }
		}
	}
	
	public static void setPauseList(string inObject, List<int> pauseList)
	{
		GameObject goObject = DeleteTestStuff.cachedFind(inObject);
		if(goObject != null)
		{
			AIDriver aid = goObject.GetComponent<AIDriver>();
			aid.pauseForItem = pauseList;
		}		
	}
	
	public static void setLooping(string inObject, bool doLoop)
	{
		GameObject goObject = DeleteTestStuff.cachedFind(inObject);
		if(goObject != null)
		{
			AIDriver aid = goObject.GetComponent<AIDriver>();
			aid.doLoop = doLoop;
		}		
	}
	
	public static void setVPos(string inObject, GameObject inTarget, bool doRegister = true, float fallbackDepth = 0f)
	{
		GameObject goObject = DeleteTestStuff.cachedFind(inObject);
		if(goObject != null)
		{
			if(inTarget != null)
			{
				// Raised 0.1 above the marker, taking the marker's rotation.
				goObject.transform.position = inTarget.transform.position + (Vector3.up * 0.1f);
				goObject.transform.rotation = inTarget.transform.rotation;
				// The vehicle is shown on the radar only when its marker is active and
				// registration is requested; otherwise any radar entry is removed.
				if((inTarget.activeSelf == true) && (doRegister == true))
				{
					MeshRadar.registerTarget(goObject, false, true, false, false, false);
				}
				else
				{
					MeshRadar.removeTarget(goObject);
				}
				goObject.SetActive(true);
			}
			else
			{
				goObject.transform.position = (Vector3.zero + (Vector3.up * fallbackDepth * -1f));
				MeshRadar.removeTarget(goObject);
				goObject.SetActive(false);
			}
			// Zeroing velocities and wheel torque stops motion from before the reset carrying over
			// to the new position.
			if(goObject.GetComponent<Rigidbody>())
			{
				goObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				goObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
			recursiveSlowWheels(goObject.transform);
		}	
	}
	
	public static void precache()
	{
		// Keeps searching on each call until jeep 1 is found; after that, the six fields are not
		// searched again.
		if(hasPrecached == false)
		{
			staticJeep1 = GameObject.Find("static_jeep_1");
			staticJeep2 = GameObject.Find("static_jeep_2");
			staticJeep3 = GameObject.Find("static_jeep_3");
			staticLorry1 = GameObject.Find("static_lorry_1");
			staticLorry2 = GameObject.Find("static_lorry_2");
			staticLorry3 = GameObject.Find("static_lorry_3");
		}
		if(staticJeep1 != null)
		{
			hasPrecached = true;
		}
	}
	
	/// <summary>
	/// The cache also covers vehicles that setVPos has deactivated, which GameObject.Find only
	/// returns while they are active.
	/// </summary>
	public static GameObject cachedFind(string inString)
	{
		precache();
		if(hasPrecached == true)
		{
			if(inString == staticJeep1.name){return staticJeep1;}
			if(inString == staticJeep2.name){return staticJeep2;}
			if(inString == staticJeep3.name){return staticJeep3;}
			if(inString == staticLorry1.name){return staticLorry1;}
			if(inString == staticLorry2.name){return staticLorry2;}
			if(inString == staticLorry3.name){return staticLorry3;}
		}
		// pass back standard find when we don't have a cached match (should always fallback on this if we don't find a match)
		return GameObject.Find(inString);
	}
	
	/// <summary>
	/// Walks the hierarchy depth first and zeroes motor torque on every WheelCollider; brake torque
	/// is left as it was.
	/// </summary>
	public static void recursiveSlowWheels(Transform inTransform)
	{
		WheelCollider wc = inTransform.GetComponent<WheelCollider>();
		if(wc != null)
		{
			wc.motorTorque = 0f;
		}
		foreach(Transform t in inTransform)
		{
			recursiveSlowWheels(t);
		}
	}
}
