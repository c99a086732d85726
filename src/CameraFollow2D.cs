using UnityEngine;

/// <summary>
/// The game camera. Outside menu mode it chases the player's aircraft from behind and above, or
/// the target a level hands it for good (the driving level's jeep). A camera shot from
/// updatePositions holds for shotTime seconds of game time (so it waits out a hint pause), then
/// the camera eases back; after doHeavyReturn it comes back by way of a point high above, the
/// level's heavyReturnHeight, until within heavyReturnRaidus of it. In menu mode it stays where
/// gotoIntroPosition puts it: the pose it had when the scene started.
/// </summary>
public class CameraFollow2D : MonoBehaviour
{
	public static CameraFollow2D self;
	
	public Camera thisCamera;
	public bool menumode = true;
	
	public GameObject rain;
	public GameObject wind;
	public GameObject effects;
	
	public float followDistance = 12f;
	public float followHeight = 5f;
	public float ease = 4f;
	public float shotTime = 3f;
	
	Vector3 introPosition;
	Quaternion introRotation;
	
	Transform followLook;
	Transform followPos;
	
	Transform shotLook;
	Transform shotPos;
	float shotLeft = -1f;
	
	bool heavyAfterShot = false;
	bool returningHeavy = false;
	bool effectsOff = false;
	
	void Awake()
	{
		self = this;
		if(thisCamera == null)
		{
			thisCamera = GetComponent<Camera>();
		}
		introPosition = transform.position;
		introRotation = transform.rotation;
	}
	
	/// <summary>
	/// Points the camera at look from pos (fixedPos instead, when given). A shot (inShot true) holds
	/// a while and then returns to following; otherwise the camera follows look from then on,
	/// until cleanup.
	/// </summary>
	public static void updatePositions(Transform look, Transform pos, bool inShot, Transform fixedPos = null)
	{
		if(fixedPos != null)
		{
			pos = fixedPos;
		}
		if(inShot)
		{
			self.shotLook = look;
			self.shotPos = pos;
			self.shotLeft = self.shotTime;
			self.heavyAfterShot = false;
			self.returningHeavy = false;
		}
		else
		{
			self.followLook = look;
			self.followPos = pos;
		}
	}
	
	/// <summary>
	/// The current shot ends with a heavy return.
	/// </summary>
	public static void doHeavyReturn()
	{
		self.heavyAfterShot = true;
	}
	
	public static void gotoIntroPosition()
	{
		self.transform.position = self.introPosition;
		self.transform.rotation = self.introRotation;
	}
	
	/// <summary>
	/// Drops any shot and followed target, so the next level starts chasing its aircraft.
	/// </summary>
	public static void cleanup()
	{
		self.followLook = null;
		self.followPos = null;
		self.shotLook = null;
		self.shotPos = null;
		self.shotLeft = -1f;
		self.heavyAfterShot = false;
		self.returningHeavy = false;
	}
	
	public static void enableRain(bool inVal)
	{
		self.rain.SetActive(inVal && !self.effectsOff);
	}
	
	public static void disableWind()
	{
		self.wind.SetActive(false);
	}
	
	/// <summary>
	/// For low quality: weather effects go off and stay off.
	/// </summary>
	public static void disableEffects()
	{
		self.effectsOff = true;
		self.effects.SetActive(false);
		self.rain.SetActive(false);
		self.wind.SetActive(false);
	}
	
	void LateUpdate()
	{
		if(menumode)
		{
			return;
		}
		
		// The wind blows on a level with a wind point, until ClearLevel calls disableWind.
		if(AirportManager.currentWindPoint != null && !effectsOff && !wind.activeSelf)
		{
			wind.SetActive(true);
		}
		
		Transform look = followLook;
		Transform pos = followPos;
		if(look == null && Motorcycle_Controller.self != null)
		{
			look = Motorcycle_Controller.self.transform;
		}
		
		if(shotLeft > -1f)
		{
			shotLeft -= Time.deltaTime;
			if(shotLeft > 0f && shotLook != null)
			{
				look = shotLook;
				pos = shotPos;
			}
			else
			{
				shotLeft = -1f;
				returningHeavy = heavyAfterShot;
				heavyAfterShot = false;
			}
		}
		
		if(look == null)
		{
			return;
		}
		
		Vector3 want;
		if(pos != null)
		{
			want = pos.position;
		}
		else
		{
			Vector3 back = look.forward;
			back.y = 0f;
			want = look.position - back.normalized * followDistance + Vector3.up * followHeight;
		}
		
		if(returningHeavy)
		{
			if(DeleteTestStuff.current == null)
			{
				returningHeavy = false;
			}
			else
			{
				want += Vector3.up * DeleteTestStuff.current.heavyReturnHeight;
				if((transform.position - want).magnitude < DeleteTestStuff.current.heavyReturnRaidus)
				{
					returningHeavy = false;
				}
			}
		}
		
		// Unscaled time, so the camera still moves while a hint has the game paused.
		transform.position = Vector3.Lerp(transform.position, want, Mathf.Clamp01(Time.unscaledDeltaTime * ease));
		transform.LookAt(look.position);
	}
}
