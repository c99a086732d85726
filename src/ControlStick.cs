using UnityEngine;

/// <summary>
/// An on-screen stick (the throttle and the joystick). NGUI sends OnPress when a finger goes down
/// or up on it and OnDrag with each move, in stick units: each axis runs from -1 to 1 and a drag
/// of (0, 1) from the middle pushes it fully up. Let go, the joystick springs back to the middle;
/// a stick that holds its position (the throttle) stays where it was left, unless pushup(true)
/// made it spring back too.
/// </summary>
public class ControlStick : MonoBehaviour
{
	public Vector2 value = Vector2.zero;
	public bool pressed = false;
	public bool holdsPosition = false;
	
	bool springsBack = false;
	
	/// <summary>
	/// With true the stick springs back to the middle when let go, even if it holds its position;
	/// reset() ends that.
	/// </summary>
	public void pushup(bool inVal)
	{
		springsBack = inVal;
	}
	
	/// <summary>
	/// Back to the middle and let go.
	/// </summary>
	public void reset()
	{
		value = Vector2.zero;
		pressed = false;
		springsBack = false;
	}
	
	void OnPress(bool isDown)
	{
		pressed = isDown;
		if(!isDown && (!holdsPosition || springsBack))
		{
			value = Vector2.zero;
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		value = new Vector2(Mathf.Clamp(value.x + delta.x, -1f, 1f), Mathf.Clamp(value.y + delta.y, -1f, 1f));
	}
	
	/// <summary>
	/// A hidden stick loses its finger, as NGUI drops the press of a widget it disables.
	/// </summary>
	void OnDisable()
	{
		OnPress(false);
	}
}
