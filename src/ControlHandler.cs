using UnityEngine;

/// <summary>
/// The player's controls, read each frame from the on-screen sticks and buttons into statics the
/// game reads. throttleAmount runs 0..1 and rests at 0.5. horzAmount and vertAmount are how far
/// the joystick (or, with tilt on, the device) is pushed, 0..1, and the four direction flags say
/// which way. The throttle holds where it is let go; the joystick springs back.
/// </summary>
public class ControlHandler : MonoBehaviour
{
	public static ControlHandler self;
	
	public ControlStick throttleStick;
	public ControlStick joystick;
	public ControlButton btn_fire;
	public ControlButton btnRotLeft;
	public ControlButton btnRotRight;
	public ControlButton btnRotLeft2;
	public ControlButton btnRotRight2;
	public ControlButton btn_brake;
	public ControlButton btn_gear;
	
	public static float throttleAmount = 0.5f;
	public static float horzAmount = 0f;
	public static float vertAmount = 0f;
	public static bool leftDown = false;
	public static bool rightDown = false;
	public static bool upDown = false;
	public static bool downDown = false;
	public static bool rotLeftDown = false;
	public static bool rotRightDown = false;
	public static bool brakeDown = false;
	public static bool throttleDown = false;
	public static bool gear_forwards = true;
	public static bool tilt_enabled = false;
	
	/// <summary>
	/// A push under this counts as no direction.
	/// </summary>
	const float deadzone = 0.1f;
	
	/// <summary>
	/// Set by a hard hideControls(true); only showControls(true) brings the controls back then.
	/// </summary>
	static bool hardHidden = false;
	
	/// <summary>
	/// The seaplane's own buttons (brake and gear) are part of the controls on seaplane levels.
	/// </summary>
	public static bool osplane_enabled
	{
		get
		{
			return DeleteTestStuff.current != null && DeleteTestStuff.current.isSeaplane;
		}
	}
	
	void Awake()
	{
		self = this;
		throttleStick.holdsPosition = true;
	}
	
	void Start()
	{
		// The game opens on its menus.
		hideControls();
	}
	
	void Update()
	{
		float x = joystick.value.x;
		float y = joystick.value.y;
		if(tilt_enabled && TiltQuat.self != null)
		{
			x = TiltQuat.self.xPos;
			y = TiltQuat.self.yPos;
		}
		horzAmount = Mathf.Abs(x);
		vertAmount = Mathf.Abs(y);
		leftDown = x < -deadzone;
		rightDown = x > deadzone;
		upDown = y > deadzone;
		downDown = y < -deadzone;
		
		throttleAmount = 0.5f + throttleStick.value.y * 0.5f;
		throttleDown = throttleStick.pressed;
		
		rotLeftDown = btnRotLeft.down || btnRotLeft2.down;
		rotRightDown = btnRotRight.down || btnRotRight2.down;
		brakeDown = btn_brake.down;
		
		if(btn_gear.pushed)
		{
			btn_gear.pushed = false;
			setForward(!gear_forwards);
		}
	}
	
	/// <summary>
	/// Picks the forward or reverse gear and shows the gear button.
	/// </summary>
	public static void setForward(bool inForward)
	{
		gear_forwards = inForward;
		self.btn_gear.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// True once for each press of the fire button.
	/// </summary>
	public static bool launchButtonPushed()
	{
		if(self.btn_fire.pushed)
		{
			self.btn_fire.pushed = false;
			return true;
		}
		return false;
	}
	
	public static void resetJoysticks()
	{
		self.throttleStick.reset();
		self.joystick.reset();
		gear_forwards = true;
		throttleAmount = 0.5f;
		horzAmount = 0f;
		vertAmount = 0f;
		leftDown = false;
		rightDown = false;
		upDown = false;
		downDown = false;
	}
	
	/// <summary>
	/// Hides every on-screen control. A hard hide (true) keeps them hidden through plain
	/// showControls() calls, such as the Instructor's after a hint, until showControls(true).
	/// </summary>
	public static void hideControls(bool hard = false)
	{
		if(hard)
		{
			hardHidden = true;
		}
		subSet(self.throttleStick, false);
		subSet(self.joystick, false);
		subSet(self.btn_fire, false);
		subSet(self.btnRotLeft, false);
		subSet(self.btnRotRight, false);
		subSet(self.btnRotLeft2, false);
		subSet(self.btnRotRight2, false);
		subSet(self.btn_brake, false);
		subSet(self.btn_gear, false);
	}
	
	/// <summary>
	/// Shows the controls for the current level: throttle and rotate buttons always, the joystick
	/// unless tilt steers, fire once the missile level has shown its fire message, brake and gear
	/// on seaplane levels. Ignored after a hard hide unless hard.
	/// </summary>
	public static void showControls(bool hard = false)
	{
		if(hardHidden && !hard)
		{
			return;
		}
		hardHidden = false;
		subSet(self.throttleStick, true);
		subSet(self.joystick, !tilt_enabled);
		subSet(self.btn_fire, Game_Missile.didShowFireMessage);
		subSet(self.btnRotLeft, true);
		subSet(self.btnRotRight, true);
		subSet(self.btnRotLeft2, true);
		subSet(self.btnRotRight2, true);
		subSet(self.btn_brake, osplane_enabled);
		subSet(self.btn_gear, osplane_enabled);
	}
	
	/// <summary>
	/// Shows or hides one control, e.g. the one a hint asks the player to use.
	/// </summary>
	public static void subSet(Component inControl, bool inShow)
	{
		inControl.gameObject.SetActive(inShow);
	}
}
