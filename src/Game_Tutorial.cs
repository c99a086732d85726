/*
 * Runs a scripted tutorial as a state machine that advances once per call to fixedTick, keeping
 * all of its state in static fields. On its first tick, each state shows an instruction and
 * enables a control. It then waits out a frame-count delay and moves on once the player's input
 * passes a threshold. The usual path is init, higher, post_higher, forwards, post_forwards,
 * sideways, post_sideways, turn, post_turn, goRadar, findRadar, atRadar, end. attemptDrop supplies
 * the drop-zone signal, and cleanup resets everything for a fresh run.
 */
using UnityEngine;

public class Game_Tutorial : MonoBehaviour
{
	/// <summary>
	/// True on the first tick after the state changes; the state setter raises it and fixedTick
	/// clears it at the end of every call.
	/// </summary>
	private static bool firstFrame = true;
	
	private static int standard_delay = 60;
	
	public static bool has_asked_controls = false;
	
	public enum tutorialState
	{
		init,
		state_asking,
		state_forwards, state_post_forwards,
		state_sideways, state_post_sideways,
		state_turn, state_post_turn,
		state_higher, state_post_higher,
		state_lower, state_post_lower,
		state_goRadar, state_findRadar, state_atRadar,
		state_end
	}
	
	/// <summary>
	/// Backing field for state; assign through the property so that firstFrame is raised with each
	/// transition.
	/// </summary>
	private static tutorialState _state = tutorialState.init;
	
	public static tutorialState state
	{
		get
		{
			return _state;
		}
		
		set
		{
			_state = value;
			firstFrame = true;
		}
	}
	
	/// <summary>
	/// Has an effect only while state is findRadar; fixedTick reads the flag it sets on its next
	/// call and moves on to atRadar.
	/// </summary>
	public static void attemptDrop()
	{
		if (state == tutorialState.state_findRadar)
		{
			inDropZone = true;
		}
	}
	
	/// <summary>
	/// Puts every static field back to its starting value; assigning state here also raises
	/// firstFrame again.
	/// </summary>
	public static void cleanup()
	{
		firstFrame = true;
		inDropZone = false;
		script_frame_count = -1;
		
		state = tutorialState.init;
		
		showingReallySkip = false;
	}
	
	private static bool inDropZone = false;
	
	/// <summary>
	/// Ticks left in the current delay, where -1 means no delay is running. delay() sets 60, and
	/// with one decrement per call the value reaches -1 at the end of the 61st call, so delayOver
	/// is true on the 62nd call (counting the call that set it); delayLong() needs 122 calls.
	/// </summary>
	private static int script_frame_count = -1;
	
	private static bool delayOver
	{
		get
		{
			return script_frame_count == -1;
		}
	}
	
	private static void delay()
	{
		script_frame_count = standard_delay;
	}
	
	private static void delayLong()
	{
		script_frame_count = standard_delay * 2;
	}
	
	/// <summary>
	/// Cleared at the start of every fixedTick and raised only inside the post_higher block, so it
	/// is true only on ticks spent in that state.
	/// </summary>
	public static bool forceAccel = false;
	
	public static bool showingReallySkip = false;
	
	public static void fixedTick()
	{
		forceAccel = false;
		// Without a current tutorial level or a motorcycle, nothing advances and forceAccel stays
		// false.
		if (DeleteTestStuff.current == null || !DeleteTestStuff.current.isTutorial || Motorcycle_Controller.self == null)
		{
			return;
		}
		
		// warmStart is called on every tick spent in init, not only on the first one.
		if (state == tutorialState.init)
		{
			Motorcycle_Controller.self.warmStart();
			
			if (firstFrame)
			{
				delay();
			}
			
			if (delayOver)
			{
				state = tutorialState.state_higher;
			}
		}
			
		// The blocks below are plain ifs in order, so a transition into a later block runs that
		// block in the same call with firstFrame still true; init flows straight into higher this
		// way.
		if (state == tutorialState.state_higher)
		{
			if (firstFrame)
			{
				ControlHandler.self.throttleStick.pushup( true );
				
				Instructor.flashIndefinite("Lift to gain height...", "throttle_up");
				ControlHandler.subSet(ControlHandler.self.throttleStick, true);
			}
			
			// No delay is started on entry here, so the count left over from init is already -1
			// and only the throttle threshold has to be met.
			if (delayOver && ControlHandler.throttleAmount > 0.74f)
			{
				Instructor.hideAllInstruction();
				delayLong();
				MooHud.self.radar_quad.gameObject.SetActive(true);
				state = tutorialState.state_post_higher;
			}
		}
		
		if (state == tutorialState.state_post_higher)
		{
			// The move to forwards needs both the long delay set by higher and an altitude above
			// 14.
			forceAccel = true;
			if (delayOver && Motorcycle_Controller.altitude > 14)
			{
				state = tutorialState.state_forwards;
			}
		}
		
		if (state == tutorialState.state_lower)
		{
			if (firstFrame)
			{
				ControlHandler.self.throttleStick.pushup( true );
				
				Instructor.flashIndefinite("Lower to descend...", "throttle_down");
				ControlHandler.subSet(ControlHandler.self.throttleStick, true);
			}
			
			// On success this goes straight to forwards rather than to post_lower.
			if (delayOver && ControlHandler.throttleAmount < 0.4444f)
			{
				Instructor.hideAllInstruction();
				delayLong();
				MooHud.self.radar_quad.gameObject.SetActive(true);
				state = tutorialState.state_forwards;
			}
		}
		
		if (state == tutorialState.state_post_lower)
		{
			if (firstFrame)
			{
				delayLong();
			}
			
			if (delayOver)
			{
				state = tutorialState.state_higher;
			}
		}
		
		if (state == tutorialState.state_forwards)
		{
			if (firstFrame)
			{
				delay();
				
				if (ControlHandler.tilt_enabled)
				{
					Instructor.flashIndefinite("Tilt forwards to move forwards...", "a_phone_arrow_vert");
				}
				else
				{
					Instructor.flashIndefinite("Push joystick to move forwards...", "pushdown");
					ControlHandler.subSet(ControlHandler.self.joystick, true);
				}
				
				ControlHandler.self.throttleStick.pushup( true );
			}
				
			
			
			if (delayOver && ControlHandler.upDown && ControlHandler.vertAmount > 0.5f)
			{
				// Clears every Rigidbody constraint on the motorcycle body once the forwards input
				// is accepted.
				Motorcycle_Controller.self.body.constraints = RigidbodyConstraints.None;
				
				Instructor.hideAllInstruction();
				state = tutorialState.state_post_forwards;
			}
		}
		
		if (state == tutorialState.state_post_forwards)
		{
			if (firstFrame)
			{
				delayLong();
			}
			
			if (delayOver)
			{
				state = tutorialState.state_sideways;
			}
		}
		
		if (state == tutorialState.state_sideways)
		{
			if (firstFrame)
			{
				delay();
				
				if (ControlHandler.tilt_enabled)
				{
					Instructor.flashIndefinite("Tilt left or right to move sideways...", "a_phone_arrow_horz");
				}
				else
				{
					Instructor.flashIndefinite("Sideways to move left or right...", "joystick_horz");
					ControlHandler.subSet(ControlHandler.self.joystick, true);
				}
			}
			
			if (delayOver && (ControlHandler.leftDown || ControlHandler.rightDown) && ControlHandler.horzAmount > 0.5f)
			{
				Instructor.hideAllInstruction();
				state = tutorialState.state_post_sideways;
			}
		}
		
		if (state == tutorialState.state_post_sideways)
		{
			if (firstFrame)
			{
				delayLong();
			}
			
			if (delayOver)
			{
				state = tutorialState.state_turn;
			}
		}
		
		if (state == tutorialState.state_turn)
		{
			if (firstFrame)
			{
				delay();
				
				if (ControlHandler.tilt_enabled)
				{
					Instructor.flashIndefinite("Press to turn left or right...", "rotright");
				}
				else
				{
					Instructor.flashIndefinite("Press to turn left or right...", "rotright");
					ControlHandler.subSet(ControlHandler.self.joystick, true);
				}
				
				ControlHandler.self.btnRotLeft.gameObject.SetActive(true);
				ControlHandler.self.btnRotRight.gameObject.SetActive(true);
				ControlHandler.self.btnRotLeft2.gameObject.SetActive(true);
				ControlHandler.self.btnRotRight2.gameObject.SetActive(true);
			}
			
			if (delayOver && (ControlHandler.rotLeftDown || ControlHandler.rotRightDown))
			{
				Instructor.hideAllInstruction();
				delayLong();
				state = tutorialState.state_post_turn;
			}
		}
		
		// Starts no delay of its own and waits on the long delay set by the turn block.
		if (state == tutorialState.state_post_turn)
		{
			if (delayOver)
			{
				state = tutorialState.state_goRadar;
			}
		}
		
		if (state == tutorialState.state_goRadar)
		{
			if (firstFrame)
			{
				delay();
				
				ControlHandler.self.throttleStick.pushup( true );
				
				//REGISTER the dropzone
				MeshRadar.registerTarget(DeleteTestStuff.current.droppoint, false, false, false, false, false);
				
				Instructor.flashIndefinite("Fly to the blip on the radar!", string.Empty);
				
				MooHud.self.radar_quad.gameObject.SetActive(true);
			}
			
			// When the short delay ends, the indefinite instruction is replaced by a timed one,
			// the camera is aimed at the drop zone, and the drop point plus any current airport
			// mid and end points are activated before waiting in findRadar.
			if (delayOver)
			{
				Instructor.hideAllInstruction();
				Instructor.flashTimed("Fly to the blip on the radar!", 180, string.Empty);
								
				CameraFollow2D.updatePositions(DeleteTestStuff.current.cam_dropzone_looktarg.transform, DeleteTestStuff.current.cam_dropzone_targpos.transform, true, null);
				
				if (DeleteTestStuff.current.doHeavy_dropzone)
				{
					CameraFollow2D.doHeavyReturn();
				}
				
				DeleteTestStuff.current.droppoint.transform.gameObject.SetActive(true);
				
				if (AirportManager.currentMidPoint != null)
				{
					AirportManager.currentMidPoint.transform.gameObject.SetActive(true);
				}
				
				if (AirportManager.currentEndPoint != null)
				{
					AirportManager.currentEndPoint.transform.gameObject.SetActive(true);
				}
				
				state = tutorialState.state_findRadar;
			}
		}
		
		// Only attemptDrop sets inDropZone, so findRadar waits here until that method has been
		// called.
		if (state == tutorialState.state_findRadar && inDropZone)
		{
			state = tutorialState.state_atRadar;
		}
		
		
		
		if (state == tutorialState.state_atRadar)
		{
			if (firstFrame)
			{
				delay();
			}
			
			if (delayOver)
			{
				state = tutorialState.state_end;
			}
		}
		
		// LevelComplete is called on every tick spent in end.
		if (state == tutorialState.state_end)
		{
			LevelManager.LevelComplete();
		}
		
		// Counting down after the state blocks means a delay set during this call already loses
		// one tick before the next call checks it.
		if (script_frame_count > -1)
		{
			script_frame_count--;
		}
		
		// Cleared last, so a state whose block sits earlier in the method than the block that
		// entered it never sees firstFrame as true; a move from post_lower to higher is such a
		// case.
		firstFrame = false;
	}
}
