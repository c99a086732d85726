/*
 * Holds the level flow state constants and the static per-level logic that fixedTick runs on each
 * physics step. fixedTick calls the tick of each game mode flagged on DeleteTestStuff.current,
 * shows the intro hint once after 60 ticks, and, once canLand is set, completes the level when the
 * bike stops on the ground inside the exit area. clearMe resets the per-level flags and the tick
 * counter.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour
{
	public static int state;
	public const int STATE_STARTING = 0;
	public const int STATE_PINCHING = 1;
	public const int STATE_BOARDING = 2;
	public const int STATE_FLIGHT = 3;
	public const int STATE_PINCHING2 = 4;
	public const int STATE_ALIGHTING = 5;
	public const int STATE_FINISHED = 6;
	
	static public bool planeIsBackwards = false;
	
	// handle rotation values: make sure they are measured from -180 to 180
	static float normalisedRotation(float inRotation)
	{
		// Example: 370 becomes 10 and -190 becomes 170. Exactly ±180 is left as it is.
		float inAngle = inRotation;
		while (inAngle < -180)
		{
			inAngle += 360;
		}
		while (inAngle > 180)
		{
			inAngle -= 360;
		}
		return inAngle;
	}
	
	static private bool inPickupArea = false;
	static private bool lastInPickupArea = false;
	
	static private bool inExitArea = false;
	static private bool lastInExitArea = false;
	
	/// <summary>
	/// Does not reset inPickupArea or inExitArea, because fixedTick copies them from
	/// BoardingTriggers on every tick.
	/// </summary>
	public static void clearMe()
	{
		lastInPickupArea = false;
		lastInExitArea = false;
		canLand = false;
		shown_hint_reverse = false;
		hidden_hint_reverse = false;
		shown_hint_intro = false;
		script_frame_count = 0;
	}
	
	public static bool canLand = false;
	static private bool shown_hint_reverse = false;
	static private bool hidden_hint_reverse = false;
	public static bool shown_hint_intro = false;
	
	static int script_frame_count = 0;
	
	/// <summary>
	/// Other methods use this as the precondition before touching Motorcycle_Controller.self or
	/// DeleteTestStuff.current.
	/// </summary>
	public static bool validState()
	{
		return (LevelManager.playing && Motorcycle_Controller.self != null && Motorcycle_Controller.goodToGo && DeleteTestStuff.current != null);
	}
	
	static bool doingHints()
	{
		// forceTutorial turns hints on even when the player disabled them.
		return ((!Persistent.disableHints) || Persistent.forceTutorial);
	}
	
	public static void fixedTick()
	{
		if (!LevelManager.playing) return;
		if (!validState()) return;
		
		inPickupArea = BoardingTriggers.inPickupArea;
		inExitArea = BoardingTriggers.inExitArea;
		
		if (DeleteTestStuff.current.isTutorial)
		{
			Game_Tutorial.fixedTick();
		}
		if (DeleteTestStuff.current.isRescue)
		{
			Game_Passenger.fixedTick();
		}
		if (DeleteTestStuff.current.isMissile)
		{
			Game_Missile.fixedTick();
		}
		if (DeleteTestStuff.current.isMissile)
		{
			Missile.fixedTick();
		}
		if (DeleteTestStuff.current.isSeaplane)
		{
			Game_Seaplane.fixedTick();
		}
		
		if (DeleteTestStuff.current.isHerc)
		{
			Game_Herc.fixedTick();
		}
		
		if (doingHints() && !Persistent.disableIntroHints)
		{
			if (DeleteTestStuff.current.doShowIntro && DeleteTestStuff.current.instructionText != string.Empty)
			{
				// Fires on the 61st tick after clearMe, and only once, because shown_hint_intro is
				// then set.
				if (script_frame_count > 60 && shown_hint_intro == false)
				{
					Instructor.hideAllInstruction();	
					Instructor.flashTimed(DeleteTestStuff.current.instructionText);
					CameraFollow2D.updatePositions(DeleteTestStuff.current.cam_intro_looktarg.transform, 
												   DeleteTestStuff.current.cam_intro_targpos.transform,
												   true);
					if (DeleteTestStuff.current.doHeavy_intro)
					{
						CameraFollow2D.doHeavyReturn();
					}
					shown_hint_intro = true;
					script_frame_count = 0;
				}
			}
			else
			{
				// Levels without intro text are marked as shown, so this check does not run again.
				shown_hint_intro = true;
			}
		}
		else
		{
			shown_hint_intro = true;
		}
		
		if (canLand)
		{
			if (LevelManager.currentLevelID == 0 && ControlHandler.osplane_enabled)
			{
				// Leaving the exit area after being in it on the previous tick counts as an
				// overshoot. This is only checked in level 0 with osplane_enabled.
				if (lastInExitArea && !inExitArea
				    && shown_hint_reverse == false)
				{
					shown_hint_reverse = true;
					Instructor.flashIndefinite("Reverse if you overshoot", "throttle_down");
				}
				if (shown_hint_reverse && hidden_hint_reverse == false)
				{
					// The reverse hint is hidden once, as soon as the player leaves forward gear
					// or brakes.
					if (!ControlHandler.gear_forwards || ControlHandler.brakeDown)
					{
						Instructor.hideAllInstruction();
						hidden_hint_reverse = true;
					}
				}
			}
			
			float linearSpeed = Motorcycle_Controller.self.body.velocity.magnitude;
			// A landing counts when speed is under 1 and the bike is on the ground.
			bool isDownEnough = linearSpeed < 1.0f && Motorcycle_Controller.self.onGround;
			
			if (inExitArea && isDownEnough)
			{
				LevelManager.LevelComplete();
			}
			
			// Updated only while canLand is true, so the overshoot check compares consecutive
			// landing-phase ticks.
			lastInExitArea = inExitArea;
		}
			
		script_frame_count ++;
	}
}
