/*
 * Runs a static, level-wide state machine for a seaplane passenger mission, and each instance of
 * the class is also one passenger. In the mission the plane throttles to a pickup trigger and
 * stops there, is pinched into alignment, and waits while the passengers walk aboard. It then
 * flies to an exit trigger, is pinched again, and lets the passengers walk off before the level
 * completes. fixedTick advances gState on each call, using firstFrame (set by the gState setter),
 * the control_frame_count countdown and the one-call firstFrameAfter flag. Passenger instances
 * join cleanupList in Start, and in Update they read control_pinch_time and planeIsBackwards to
 * stagger their walks, raising numPassengersBoarded, which fixedTick compares with maxPassengers.
 * cleanUp destroys the passengers and resets the shared statics.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game_Seaplane : MonoBehaviour
{
	// used for all animation delays
	public const int standard_delay = 60;

	/// <summary>
	/// True once the countdown has reached -1. Worked example: delay() sets 60 during call N, and
	/// the decrement at the end of that call gives 59. The count hits -1 at the end of call N+60,
	/// so delayOver first reads true in call N+61.
	/// </summary>
	private static bool delayOver
	{
		get { return control_frame_count == -1; }
	}

	private static void delay()
	{
		control_frame_count = standard_delay;
	}

	/// <summary>
	/// Same as delay(), but twice as long: 120, so the wait lasts 121 calls.
	/// </summary>
	private static void delayLong()
	{
		control_frame_count = standard_delay * 2;
	}

	// main seaplane state machine
	public static gameState _gState = gameState.start;
	/// <summary>
	/// Set by the gState setter and cleared at the end of fixedTick. Every transition in fixedTick
	/// targets a block further down, so the new state's firstFrame setup runs in the same call as
	/// the transition.
	/// </summary>
	static public bool firstFrame = true;
	/// <summary>
	/// Delay countdown, decremented at the end of fixedTick. -1 means no delay is pending.
	/// </summary>
	static int control_frame_count = 0;
	/// <summary>
	/// Time.time at which a pinch completed, or -1. Passengers compare it with myId * 0.8 s to
	/// stagger walking on and off.
	/// </summary>
	static float control_pinch_time = -1;
	/// <summary>
	/// True only during the call after the one in which the countdown reached -1.
	/// </summary>
	static bool firstFrameAfter = false;
	static bool shownWiggle = false;
	static bool shownBrake = false;
	static bool hiddenReBrake = false;
	static bool shownReThrottle = false;
	static bool shownPullup = false;
	static bool hiddenPullup = false;
	static bool shownCollect = false;
	static bool shownReBrake = false;
	static bool shownReverse = false;
	static bool hiddenReverse = false;
	/// <summary>
	/// Area flags from the previous call, used to detect the call on which the plane leaves an
	/// area.
	/// </summary>
	static bool lastInPickupArea = false;
	static bool lastInExitArea = false;
	static bool shownSlowDown = false;
	static bool hiddenSlowDown = false;
	static bool shownHintGoBack = false;

	/// <summary>
	/// Compared with ControlHandler.tilt_enabled to detect a control-scheme change before offering
	/// the skip message.
	/// </summary>
	static bool originalControlSchemeWasTilt = false;
	static bool originalControlSchemeChanged = false;

	/// <summary>
	/// Set at most once per level, in pickup, when the scheme changed and the PlayerPrefs key was
	/// still 0. Only levels 2 and up read it.
	/// </summary>
	static bool altMesg = false;
	

	static bool didSound1 = false;
	static bool didSound2 = false;
	static bool didSound3 = false;
	static bool didSound4 = false;

	public static float triggerShowExit = -1;
	static bool doneEnding = false;
	public static int numLifted = 0;
	/// <summary>
	/// Every passenger registered in Start. Its Count is maxPassengers, and cleanUp destroys its
	/// entries.
	/// </summary>
	public static List<Game_Seaplane> cleanupList = new List<Game_Seaplane>();

	/// <summary>
	/// Assigning any value, even the current one, sets firstFrame.
	/// </summary>
	public static gameState gState
	{
		get { return _gState; }
		set { _gState = value; firstFrame = true; }
	}

	/// <summary>
	/// Every state is an independent if rather than else-if, checked in enum order, so one call can
	/// run several consecutive states.
	/// </summary>
	public static void fixedTick()
	{
		// early outs.
		if (DeleteTestStuff.current == null || !DeleteTestStuff.current.isSeaplane)
		{
			return;
		}
		if (Motorcycle_Controller.self == null)
		{
			return;
		}

		if (!LevelScript.shown_hint_intro)
		{
			return;
		}

		if (LevelManager.loading)
		{
			return;
		}

		if (!Motorcycle_Controller.goodToGo)
		{
			return;
		}

		if (Persistent.inEditor)
		{
			// V teleports the plane onto the pickup trigger and forces pinching. B teleports it to
			// the exit trigger and forces unpinching unless LeftShift is held, in which case it
			// only moves the plane.
			if (Input.GetKey(KeyCode.V))
			{
				Instructor.hideAllInstruction();
				Motorcycle_Controller.self.transform.position = BoardingTriggers.pickupTrigger.transform.position + (Vector3.up);
				BoardingTriggers.pickupTrigger.clearBeacons();
				gState = Game_Seaplane.gameState.pinching;
			}

			if (Input.GetKey(KeyCode.B))
			{
				Instructor.hideAllInstruction();
				Motorcycle_Controller.self.transform.position = BoardingTriggers.exitTrigger.transform.position + (Vector3.up * 0.5f) + (new Vector3(0.1f, 0.0f, 0.1f));
				if (!Input.GetKey(KeyCode.LeftShift))
				{
					BoardingTriggers.exitTrigger.clearBeacons();
					gState = Game_Seaplane.gameState.unpinching;
				}
			}
		}

		// hack: I've updated the BoardingTriggers in between gameplay levels... check we didn't jump over the this check
		if ((gState == gameState.start2 && lastInPickupArea && !BoardingTriggers.inPickupArea) ||
			(gState == gameState.flight && lastInExitArea && !BoardingTriggers.inExitArea))
		{
			// The condition fires on the call the plane leaves the pickup area while still in
			// start2, or leaves the exit area while still in flight, which means it overshot
			// without stopping. The hint is shown once, on level 0 only.
			if (!shownReverse && LevelManager.currentLevelID == 0)
			{
				Instructor.flashIndefinite("Reverse if you overshoot!", "switch");

				// turn on forwards/backwards gear...
				ControlHandler.setForward(ControlHandler.gear_forwards);

				shownReverse = true;
			}
		}

		if (shownReverse && !hiddenReverse)
		{
			// Hidden once the gear is reversed or the brake is held. hiddenReverse stops repeated
			// hiding.
			if (!ControlHandler.gear_forwards || ControlHandler.brakeDown)
			{
				Instructor.hideAllInstruction();
				hiddenReverse = true;
			}
		}
		// step 0
		if (gState == gameState.start)
		{
			// Levels other than 0 skip the throttle tutorial entirely.
			if (LevelManager.currentLevelID != 0)
			{
				gState = gameState.start2;

				if (PlayerPrefs.GetInt("originalControlSchemeWasTilt", 0) == 1)
				{
					originalControlSchemeWasTilt = true;
				}
			}
            else 
            {
			    // Level 0 setup: intro camera, throttle hint and a delay, so the throttle test
			    // below waits 61 calls.
			    if (firstFrame)
			    {
				    if (LevelManager.isFreeplay)
				    {
						// no exits on freeplay
					    BoardingTriggers.exitTrigger.gameObject.SetActive(false);	
				    }

				    ControlHandler.resetJoysticks();
				    Instructor.flashIndefinite("Throttle up to the boarding area...", "throttle_up");
				    ControlHandler.subSet(ControlHandler.self.throttleStick, true);

				    CameraFollow2D.updatePositions(DeleteTestStuff.current.cam_intro_targpos.transform,
					    DeleteTestStuff.current.cam_intro_looktarg.transform,
					    true);
				    delay();
			    }

			    if (delayOver)
			    {
				    if (ControlHandler.throttleAmount > 0.44f)
				    {
					    // I think this insta-hides the message... its kind of pointless but thats ok.
					    Instructor.hideAllInstruction();	
					    gState = gameState.start2;
				    }
			    }
            }
			
		}

		// step 2... impatient drifting right before
		if (gState == gameState.start2)
		{
			if (firstFrame)
			{
				delay();
			}

			// Shown once, on the first call after the start2 delay, and only on levels 2 and up.
			if (firstFrameAfter)
			{
				// wind message.
				if (LevelManager.currentLevelID >= 2 && AirportManager.currentWindPoint != null)
				{
					Persistent.Toast(TT.red("Caution: ") + "windy weather!");
				}
			}

			if (delayOver)
			{
				float currentSpeedCheck = Motorcycle_Controller.self.body.velocity.magnitude;
				// A speed under 1 counts as stopped. The same test gates the exit in flight.
				bool completedBrake = currentSpeedCheck < 1.0f;

				if (LevelManager.currentLevelID == 0 && !shownBrake)
				{
					float tempDistCheck = (Motorcycle_Controller.self.transform.position - BoardingTriggers.pickupTrigger.transform.position).magnitude;
					// Within 10 of the pickup trigger, level 0 shows the brake hint once.
					if (tempDistCheck < 10.0f)
					{
						Instructor.flash("Brake to slow down...", "brake");
						shownBrake = true;
					}
				}

				if (LevelManager.currentLevelID < 2 && !shownHintGoBack)
				{
					float tempDistCheck = (Motorcycle_Controller.self.transform.position - BoardingTriggers.pickupTrigger.transform.position).magnitude;
					// More than 50 away on levels 0 or 1 shows the hint once and turns the radar
					// on.
					if (tempDistCheck > 50.0f)
					{
						shownHintGoBack = true;
						Instructor.flashTimed("Go back for the passengers!", 180);
                        if (MooHud.self.radar_quad != null)
                        {
                            MooHud.self.radar_quad.SetActive(true);
                        }
					}
				}

				if (BoardingTriggers.inExitArea)
				{
					// Flashed on every call the plane sits in the exit area before pickup.
					Instructor.flash("Nice try... get the passengers!", "radar");
				}

				// anti-blocker
				if (!BoardingTriggers.inPickupArea && ControlHandler.brakeDown)
				{
					Instructor.hideAllInstruction();
				}

				// Freeplay completes here. Otherwise the plane is pinched to the pickup and its
				// beacon and radar target are removed.
				if (BoardingTriggers.inPickupArea && completedBrake)
				{
					Instructor.hideAllInstruction();

					if (LevelManager.isFreeplay)
					{
						LevelManager.LevelComplete();
						gState = gameState.finished;
					}
					else
					{
						gState = gameState.pinching;

						if (DeleteTestStuff.current.droppoint != null)
						{
							DeleteTestStuff.current.droppoint.gameObject.SetActive(false);
						}

						BoardingTriggers.pickupTrigger.clearBeacons();
                        MeshRadar.removeTarget(BoardingTriggers.pickupTrigger.gameObject);
					}
				}
			}
		}

		// step 3
		if (gState == gameState.pinching)
		{
			// Joysticks are reset each call so player input does not fight the pinch.
			// pinchTowardsTrigger adds steering and force each call until it reports aligned and
			// within 0.1.
			ControlHandler.resetJoysticks();
			bool goodPinchTest = Game_Seaplane.pinchTowardsTrigger(BoardingTriggers.pickupTrigger.gameObject,
																   Motorcycle_Controller.self.body);
			if (goodPinchTest)
			{
				// done, on to the next stage...
				gState = gameState.pickup;
                MeshRadar.removeTarget(BoardingTriggers.pickupTrigger.gameObject);
				// Stamping the time starts idle passengers running, one every 0.8 s by myId.
				control_pinch_time = Time.time;
			}
		}

		// step 4
		if (gState == gameState.pickup)
		{

			// gear up
			if (!didSound1 && Time.time > control_pinch_time + 1.84f)
			{
				didSound1 = true;
				SoundHandler.playClip(SoundHandler.self.clip_gear_up, true, 0.28416f);
			}

			if (firstFrameAfter)
			{
				// Checked on the first call after the pickup delay expires, and at most once per
				// saved preference.
				originalControlSchemeChanged = (originalControlSchemeWasTilt != ControlHandler.tilt_enabled);
				if (originalControlSchemeChanged && PlayerPrefs.GetInt("shownAltControlsMessage1", 0) == 0)
				{
					PlayerPrefs.SetInt("shownAltControlsMessage1", 1);
					altMesg = true;
				}
			}

			// don't need to show this as we prompted them in the passenger area, or on level 1
			if (LevelManager.currentLevelID == 1 || (LevelManager.currentLevelID >= 2 && altMesg))
			{
				if (MooHud.self.radar_quad != null)
                {
					MooHud.self.radar_quad.SetActive(false);
                }
                if (MooHud.self.velo_quad != null)
                {
					MooHud.self.velo_quad.SetActive(false);
                }
                if (MooHud.self.altimeter_quad != null)
                {
					MooHud.self.altimeter_quad.SetActive(false);
                }

				// Tilt players are prompted to shake, joystick players to wiggle.
				if (ControlHandler.tilt_enabled)
                {
					Instructor.flash("Shake to skip!");
                }
                else
                {
				    Instructor.flash("Wiggle to skip!", "joystick_horz");
                }
			}
			else
			{
				Instructor.flash("Passengers are boarding!");
                if (MooHud.self.radar_quad != null)
                {
				    MooHud.self.radar_quad.SetActive(false);
                }
                if (MooHud.self.velo_quad != null)
                {
				    MooHud.self.velo_quad.SetActive(false);
                }
                if (MooHud.self.altimeter_quad != null)
                {
				    MooHud.self.altimeter_quad.SetActive(false);
                }
			}

			// Reset each call so the plane cannot throttle away while boarding.
			ControlHandler.self.throttleStick.reset();

			// keep up the pinch towards if we move slightly in the pickup
			Game_Seaplane.pinchTowardsTrigger(BoardingTriggers.pickupTrigger.gameObject,
											  Motorcycle_Controller.self.body);

			// Passengers hidden by Start are reactivated here so they can walk to the plane.
			if (firstFrame)
			{
				// make them visible so they all get zapped at pickup...
				foreach (Game_Seaplane passenger in cleanupList)
				{
					passenger.gameObject.SetActive(true);
				}

				ControlHandler.resetJoysticks();
				ControlHandler.hideControls(true);

				if (!ControlHandler.tilt_enabled && LevelManager.currentLevelID != 0)
				{
					ControlHandler.subSet(ControlHandler.self.joystick, true);
				}

				delay();
			}

			// cheater!
			if (delayOver && LevelManager.currentLevelID > 0)
			{
				if (ControlHandler.horzAmount > 0.74f || ControlHandler.vertAmount > 0.80f)
				{
					foreach (Game_Seaplane passenger in cleanupList)
					{
						passenger.myState = Game_Seaplane.charState.inside;
						passenger.stickToPlane();
					}

					numPassengersBoarded = maxPassengers;
				}
			}

			// All boarded. The counter is reset to 0 so that during dropoff it counts passengers
			// who have walked away.
			if (numPassengersBoarded == maxPassengers)
			{
				Instructor.hideAllInstruction();
				ControlHandler.showControls(true);
            
				gState = gameState.flight;
                numPassengersBoarded = 0;
				MooHud.showGameStuff(true);
                MeshRadar.registerTarget(BoardingTriggers.exitTrigger.gameObject);
				// gear down
				if (!didSound2)
				{
					didSound2 = true;
					SoundHandler.playClip(SoundHandler.self.clip_gear_down, true, 0.28416f);
				}
			}
		}

		// step 5
		if (gState == gameState.flight)
		{
			// Cleared every call, so an idle passenger cannot start running, and the exit stagger
			// starts from the unpinch time.
			control_pinch_time = -1;
			if (firstFrame)
			{
				delay();
			}

			if (LevelManager.currentLevelID == 0)
			{
				// re-throttle
				if (!shownReThrottle)
				{
					shownReThrottle = true;
					Instructor.flash("Throttle to max speed!", "throttle_up");
				}

				if (shownReThrottle && !shownPullup && !shownBrake && ControlHandler.horzAmount > 0.74f)
				{
					Instructor.hideAllInstruction();
				}

				if (shownPullup && !hiddenPullup && ControlHandler.downDown && ControlHandler.vertAmount > 0.5f)
				{
					hiddenPullup = true;
					Instructor.hideAllInstruction();
				}

				if (hiddenPullup && !shownCollect && Motorcycle_Controller.altitude > 2.0f)
				{
					shownCollect = true;
					Instructor.flash("Hit every waypoint for a bonus!", "radar");
				}

				if (shownReBrake && !hiddenReBrake && Motorcycle_Controller.self.onWater && ControlHandler.brakeDown)
				{
					Instructor.hideAllInstruction();
					hiddenReBrake = true;
				}

				// hint to slow down:
				if (!shownSlowDown)
				{
					float distCheck = (Motorcycle_Controller.self.transform.position - BoardingTriggers.exitTrigger.transform.position).magnitude;
					if (distCheck < 50.0f)
					{
						if (ControlHandler.throttleAmount >= 0.4f)
						{
							shownSlowDown = true;
							Instructor.flashIndefinite("Start slowing down!", "throttle_down");
							ControlHandler.subSet(ControlHandler.self.throttleStick, true);
						}
						else
						{
							shownSlowDown = true;
							hiddenSlowDown = true;
						}
					}
				}
				else if (!hiddenSlowDown)
				{
					// The indefinite hint is hidden once the throttle drops under 0.4.
					if (ControlHandler.throttleAmount < 0.4f)
					{
						Instructor.hideAllInstruction();
						hiddenSlowDown = true;
					}
				}
			}

			float currentSpeedCheck = Motorcycle_Controller.self.body.velocity.magnitude;
			bool completedBrake = currentSpeedCheck < 1.0f;

			// Stopped inside the exit area: hand over to the exit pinch.
			if (BoardingTriggers.inExitArea && completedBrake)
			{
				// this is it... go on to the next stage
				Instructor.hideAllInstruction();
				gState = gameState.unpinching;

				BoardingTriggers.exitTrigger.clearBeacons();
                MeshRadar.removeTarget(BoardingTriggers.exitTrigger.gameObject);
			}
		}

		// step 6: pinch towards the exit
		if (gState == gameState.unpinching)
		{
			ControlHandler.resetJoysticks();
			bool goodPinchTest = Game_Seaplane.pinchTowardsTrigger(BoardingTriggers.exitTrigger.gameObject,
																   Motorcycle_Controller.self.body);
			// On alignment the drop-off starts. The HUD is hidden, and every passenger is placed
			// at the exit and set to exiting, staggered from this new time stamp.
			if (goodPinchTest)
			{
				gState = gameState.dropoff;
				MooHud.showGameStuff(true);
                MeshRadar.removeTarget(BoardingTriggers.exitTrigger.gameObject);
                control_pinch_time = Time.time;
                if (MooHud.self.radar_quad != null)
                {
                    MooHud.self.radar_quad.SetActive(false);
                }
                if (MooHud.self.velo_quad != null)
                {
                    MooHud.self.velo_quad.SetActive(false);
                }
                if (MooHud.self.altimeter_quad != null)
                {
                    MooHud.self.altimeter_quad.SetActive(false);
                }
            

				if (!didSound3)
				{
					didSound3 = true;
					SoundHandler.playClip(SoundHandler.self.clip_gear_up, true, 0.28416f);
				}

				foreach (Game_Seaplane passenger in cleanupList)
				{
					passenger.myState = Game_Seaplane.charState.exiting;
					passenger.unparent();
				}
			}
		}

		// step 7
		if (gState == gameState.dropoff)
		{
			// gear down
			if (!didSound4 && Time.time > control_pinch_time + 4.40f)
			{
				didSound4 = true;
				SoundHandler.playClip(SoundHandler.self.clip_gear_down, true, 0.28416f);
			}

			// Keeps the plane held against the exit trigger throughout the drop-off.
			Game_Seaplane.pinchTowardsTrigger(BoardingTriggers.exitTrigger.gameObject,
											  Motorcycle_Controller.self.body);

			if (firstFrame)
			{
				ControlHandler.resetJoysticks();
				ControlHandler.hideControls(true);
				delay();
			}

			// Local, so the skip message on levels 2 and up flashes only on the first call after
			// the delay, while level 1 flashes it every call.
			bool altMesg2MissionOnly = false;
			if (firstFrameAfter && LevelManager.currentLevelID >= 2)
			{
				originalControlSchemeChanged = (originalControlSchemeWasTilt != ControlHandler.tilt_enabled);
				if (originalControlSchemeChanged && PlayerPrefs.GetInt("shownAltControlsMessage2", 0) == 0)
				{
					PlayerPrefs.SetInt("shownAltControlsMessage2", 1);
					altMesg2MissionOnly = true;
				}
			}

			if (LevelManager.currentLevelID == 1 || altMesg2MissionOnly)
			{
				if (ControlHandler.tilt_enabled)
				{
					Instructor.flash("Shake to skip!");
				}
				else
				{
					Instructor.flash("Wiggle to skip!", "joystick_horz");
				}
			}

			// cheater!
			bool cheaterTime = LevelManager.currentLevelID >= 1 &&
				(ControlHandler.horzAmount > 0.74f ||
				 ControlHandler.vertAmount > 0.80f);
			// The counter rises as each exiting passenger gets more than 1 away from the plane.
			if (numPassengersBoarded == maxPassengers || cheaterTime)
			{
				gState = gameState.finished;
				LevelManager.LevelComplete();
			}
		}

		// The countdown ends here so a delay() set earlier in this call is already decremented
		// once, and firstFrameAfter lives for exactly one call.
		firstFrameAfter = false;
		if (control_frame_count > -1)
		{
			control_frame_count--;
			if (control_frame_count == -1)
			{
				firstFrameAfter = true;
			}
		}

		firstFrame = false;
		// Stored for the next call's overshoot test.
		lastInPickupArea = BoardingTriggers.inPickupArea;
		lastInExitArea = BoardingTriggers.inExitArea;
	}

	/// <summary>
	/// Destroys every registered passenger still alive and resets the mission statics.
	/// control_frame_count becomes -1, so no delay is pending, and the gState setter makes the next
	/// fixedTick call a first frame of start.
	/// </summary>
	static public void cleanUp()
	{
		firstFrame = true;

		for (int i = 0; i < cleanupList.Count; i++)
		{
			if (cleanupList[i] != null)
			{
				Destroy(cleanupList[i].gameObject);
			}
		}
		cleanupList.Clear();

		numLifted = 0;
		triggerShowExit = -1;
		doneEnding = false;
		firstFrameAfter = false;
		control_frame_count = -1;
		gState = gameState.start;
		numPassengersBoarded = 0;
		control_pinch_time = -1;

		shownWiggle = false;
		shownBrake = false;
		hiddenReBrake = false;
		shownReThrottle = false;
		shownPullup = false;
		hiddenPullup = false;
		shownCollect = false;
		shownReBrake = false;
		shownReverse = false;
		hiddenReverse = false;
		lastInPickupArea = false;
		lastInExitArea = false;
		shownSlowDown = false;
		hiddenSlowDown = false;
		shownHintGoBack = false;
		altMesg = false;

		didSound1 = false;
		didSound2 = false;
		didSound3 = false;
		didSound4 = false;
	}

	#region member vars and properties


	/// <summary>
	/// Update acts on idle, running and exiting. gettingRope and doingRope are counted only by
	/// numHangersOn and numHangersOnOrWalkers.
	/// </summary>
	public enum charState
	{
		idle,
		waving,
		running,
		inside,
		exiting,

		gettingRope,
		doingRope,

		donesies,
	}

	/// <summary>
	/// Declared in the same order as the blocks in fixedTick.
	/// </summary>
	public enum gameState
	{
		start,
		start2,
		pinching,
		pickup,
		flight,
		unpinching,
		dropoff,
		finished,
	}

	charState _myState;
	/// <summary>
	/// The setter flags animDirty so Update replays an animation. Update's idle-to-running switch
	/// writes _myState directly and instead relies on the walking edge test.
	/// </summary>
	public charState myState
	{
		get { return _myState; }
		set { animDirty = true; _myState = value; }
	}

	/// <summary>
	/// Counts boardings during pickup, then is reset and counts departures during dropoff.
	/// </summary>
	static public int numPassengersBoarded = 0;

	static public int maxPassengers
	{
		get { return cleanupList.Count; }
	}

	/// <summary>
	/// Zero unless the current level is a rescue. Destroyed entries are skipped.
	/// </summary>
	static public int numHangersOn
	{
		get
		{
			int result = 0;

			if (DeleteTestStuff.current != null && DeleteTestStuff.current.isRescue)
			{
				foreach (Game_Seaplane passenger in cleanupList)
				{
					if (passenger != null)
					{
						if (passenger.myState == Game_Seaplane.charState.gettingRope ||
							passenger.myState == Game_Seaplane.charState.doingRope)
						{
							result++;
						}
					}
				}
			}

			return result;
		}
	}

	/// <summary>
	/// Same as numHangersOn, but running passengers are counted too.
	/// </summary>
	static public int numHangersOnOrWalkers
	{
		get
		{
			int result = 0;

			if (DeleteTestStuff.current != null && DeleteTestStuff.current.isRescue)
			{
				foreach (Game_Seaplane passenger in cleanupList)
				{
					if (passenger != null)
					{
						if (passenger.myState == Game_Seaplane.charState.gettingRope ||
							passenger.myState == Game_Seaplane.charState.doingRope ||
							passenger.myState == Game_Seaplane.charState.running)
						{
							result++;
						}
					}
				}
			}

			return result;
		}
	}

	static public void createParachuters(int timeoutTime)
	{
	}

	static public void attemptDrop()
	{
	}

	#endregion members and properties

	#region shared functions for bikers and crashed people

	/// <summary>
	/// Wraps an angle into -180..180 by whole turns, e.g. 270 becomes -90 and -190 becomes 170.
	/// </summary>
	private static float normalisedRotation(float inRotation)
	{
		float result = inRotation;

		while (result < -180.0f)
		{
			result += 360.0f;
		}

		while (result > 180.0f)
		{
			result -= 360.0f;
		}

		return result;
	}

	/// <summary>
	/// Written by every pinch call. unparent and exiting passengers use it to pick which side of
	/// the plane to walk to.
	/// </summary>
	static public bool planeIsBackwards = false;

	// useful for converting it to a torque
	static public bool pinchTowardsTrigger(GameObject inTrigger, Rigidbody planeBody)
	{
		float wantWarpAngle = normalisedRotation(inTrigger.transform.eulerAngles.y);
		float currentWarpAngle = normalisedRotation(planeBody.transform.eulerAngles.y);
		float differenceWarpAngle = normalisedRotation(currentWarpAngle - wantWarpAngle);

		float goodAngleVelocity = 0;
		bool isNormal = true;

		bool stillPinched = false;

		if (Mathf.Abs(differenceWarpAngle) > 90.0f)
		{
			isNormal = false;
			goodAngleVelocity = (Mathf.Abs(differenceWarpAngle) - 180.0f);
			if (differenceWarpAngle > 0.0f)
			{
				goodAngleVelocity *= -1.0f;
			}
		}
		else
		{
			isNormal = true;
			goodAngleVelocity = (-differenceWarpAngle);
		}

		planeIsBackwards = !isNormal;

		planeBody.angularVelocity += (Quaternion.identity * (Vector3.up * (goodAngleVelocity * 0.01f)));

		if (isNormal)
		{
			stillPinched = (Mathf.Abs(differenceWarpAngle) < 1.0f);
		}
		if (!isNormal)
		{
			stillPinched = (Mathf.Abs(differenceWarpAngle) > 178.0f);
		}

		// centreing
		Vector3 triggerPos = inTrigger.transform.position;
		// The target point sits 0.15 along the trigger's forward, or behind it when the plane is
		// backwards.
		if (isNormal)
		{
			triggerPos += inTrigger.transform.forward * 0.15f;
		}
		else
		{
			triggerPos += inTrigger.transform.forward * -0.15f;
		}
		Vector3 DirToPoint = triggerPos - planeBody.transform.position;
		DirToPoint.y = 0;

		planeBody.AddForce(DirToPoint * 1.9f);

		// With hints disabled the pull is 1.9 + 5.9 = 7.8 times the offset.
		if (Persistent.disableHints)
		{
			planeBody.AddForce(DirToPoint * 5.9f);
		}
		// returns a bool.
		return (stillPinched && ((DirToPoint).magnitude < 0.1f));
	}

	#endregion shared functions

	// Use this for initialization
	public void Start()
	{
		// Registers each passenger once. On levels other than 0 it stays hidden until the pickup's
		// first frame reactivates it.
		if (cleanupList.IndexOf(this) == -1)
		{
			cleanupList.Add(this);
			// so that they don't show up until we're in the boarding area
			if (LevelManager.currentLevelID != 0)
			{
				gameObject.SetActive(false);
			}
		}

		animDirty = true;
	}

	#region other stuff

	/// <summary>
	/// Hidden and counted as aboard. stuckToPlane stops passengers with higher ids treating this
	/// one as a blocker.
	/// </summary>
	void stickToPlane()
	{
		gameObject.SetActive(false);
		myState = charState.inside;
		numPassengersBoarded++;
		stuckToPlane = true;
	}

	/// <summary>
	/// Reappears 0.67 above the exit trigger and 0.1 to the plane's right when it is backwards, or
	/// 0.1 to its left otherwise.
	/// </summary>
	void unparent()
	{
		gameObject.SetActive(true);

		transform.position = (BoardingTriggers.exitTrigger.transform.position) + (Vector3.up * 0.67f);
		if (planeIsBackwards)
		{
			transform.position += (Motorcycle_Controller.self.transform.right * 0.1f);
		}
		else
		{
			transform.position -= (Motorcycle_Controller.self.transform.right * 0.1f);
		}
		myState = charState.exiting;
		stuckToPlane = false;
	}

	#endregion

	#region Standard Update logic

	bool stuckToPlane = false;
	bool doingWalking = false;
	bool lastWalking = false;

	float ropeHeightOffset = 0.0f;

	/// <summary>
	/// Sets both the stagger (0.8 s per id) and the queue order: lower ids go first.
	/// </summary>
	public int myId;
	float myWaitDelay = -1;

	bool animDirty = false;
	float ropeAnimTime = -1;

	public bool waterBound = false;

	bool unregistered = false;

	bool didStopWaving = false;

	/// <summary>
	/// Per-frame passenger behaviour, active only while a seaplane level is playing.
	/// </summary>
	public void Update()
	{
		// early outs.
		if (DeleteTestStuff.current == null || !DeleteTestStuff.current.isSeaplane)
		{
			return;
		}
		if (Motorcycle_Controller.self == null)
		{
			return;
		}

		if (LevelManager.playing && Motorcycle_Controller.self != null)
		{
			if (_myState == charState.idle)
			{

				if (animDirty)
				{
					// Each idle passenger waves at a random speed from 0.74 up to 1.14.
					GetComponent<Animation>()["WavingHelp"].speed = 0.74f + (UnityEngine.Random.value * 0.4f);
					animDirty = false;
				}
				// always makes sure we're always facing the player
				Vector3 temp = new Vector3(Motorcycle_Controller.self.transform.position.x, transform.position.y, Motorcycle_Controller.self.transform.position.z);
				transform.LookAt(temp);

				float adjustment = Mathf.Abs(Motorcycle_Controller.self.transform.position.y - transform.position.y);

				// Example: with the pinch at time t, id 0 runs at t and id 2 at t + 1.6 s.
				if (control_pinch_time != -1 && Time.time > control_pinch_time + (myId * 0.8f))
				{
					_myState = charState.running;
					doingWalking = true;
				}
			}

			if (_myState == charState.running)
			{
				if (animDirty)
				{
					animDirty = false;
					GetComponent<Animation>().Play("walk");
				}
				bool amIWaiting = false;

				// A passenger with a lower id standing within 0.1 and not yet aboard makes this
				// one wait. Its own entry never matches because myId < myId is false.
				foreach (Game_Seaplane passenger in cleanupList)
				{
					float distCheck = (transform.position - passenger.transform.position).magnitude;
					if (distCheck < 0.1f && passenger.myId < myId && !passenger.stuckToPlane)
					{
						amIWaiting = true;
					}
				}

				if (amIWaiting)
				{
					myWaitDelay = Time.time + 0.1f;
				}
				else
				{
					doingWalking = true;
				}

				if (doingWalking && !lastWalking)
				{
					GetComponent<Animation>().Play("walk");
				}
				else if (!doingWalking && lastWalking)
				{
					GetComponent<Animation>().Play("idle");
				}

				// The normal speed is 0.1 × 1.4 = 0.14 per second, and 0.075 for 0.1 s after being
				// blocked.
				float walkSpeedMod = 1.4f;

				if (myWaitDelay != -1 && Time.time < myWaitDelay)
				{
					walkSpeedMod = 0.75f;
				}

				Vector3 temp = Motorcycle_Controller.self.transform.position - transform.position;
				temp.Scale(new Vector3(1, 0, 1));
				float dist = temp.magnitude;

				float newHeight = transform.position.y;
				transform.position = new Vector3(transform.position.x, newHeight, transform.position.z);
				transform.position += (transform.forward * Time.deltaTime * 0.1f * walkSpeedMod);

				doingWalking = true;

				// Aims at a point 0.184 behind the plane's origin, at the passenger's own height.
				Vector3 temp2 = Motorcycle_Controller.self.transform.position - (Motorcycle_Controller.self.transform.forward * 0.184f);
				transform.LookAt(new Vector3(temp2.x, transform.position.y, temp2.z));

				// Within 0.3 horizontally it climbs. Within 0.2 it boards.
				if (dist < 0.3f)
				{
					transform.position += (Vector3.up * Time.deltaTime * 0.1f * walkSpeedMod);
				}

				if (dist < 0.2f)
				{
					
					stickToPlane();
				}

				lastWalking = doingWalking;
			}

			if (_myState == charState.exiting)
			{
				bool amIWaiting = false;
				// Exits use the same 0.8 s per-id stagger, counted from the unpinch time.
				if (control_pinch_time != -1 && Time.time < control_pinch_time + (myId * 0.8f))
				{
					amIWaiting = true;
				}

				if (!amIWaiting)
				{
					if (animDirty)
					{
						animDirty = false;
						GetComponent<Animation>().Play("walk");
					}
					Vector3 temp = Motorcycle_Controller.self.transform.position - transform.position;
					temp.Scale(new Vector3(1, 0, 1));
					float dist = temp.magnitude;


					transform.position += (transform.forward * Time.deltaTime * 0.1f);

					doingWalking = true;


					// Aims 1.4 to one side of the plane, matching the side unparent used, so
					// passengers walk away across the dock.
					Vector3 temp2 = Motorcycle_Controller.self.transform.position - (Motorcycle_Controller.self.transform.forward * 0.184f);
					if (planeIsBackwards)
					{
						temp2 += (Motorcycle_Controller.self.transform.right * 1.4f);
					}
					else
					{
						temp2 += (Motorcycle_Controller.self.transform.right * -1.4f);
					}
					transform.LookAt(new Vector3(temp2.x, transform.position.y, temp2.z));

					if (doingWalking && !lastWalking)
					{
						GetComponent<Animation>().Play("walk");
					}
					else if (!doingWalking && lastWalking)
					{
						GetComponent<Animation>().Play("idle");
					}

					// Descends at 0.1 per second until no more than 0.51 above the exit trigger.
					if (transform.position.y > BoardingTriggers.exitTrigger.transform.position.y + 0.51f)
					{
						transform.position -= (Vector3.up * Time.deltaTime * 0.1f);
					}

					// Beyond 1 horizontally the passenger counts as delivered. donesies takes it
					// out of every Update branch.
					if (dist > 1.0f)
					{
						numPassengersBoarded++;
						myState = charState.donesies;
					}

					lastWalking = doingWalking;
				}
			}
		}
	}

	void unRegister()
	{
		// The flag makes the radar removal happen at most once.
		if (!unregistered)
		{
			unregistered = true;
            MeshRadar.removeTarget(gameObject);
		}
	}

	#endregion
}
