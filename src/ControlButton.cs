using UnityEngine;

/// <summary>
/// An on-screen button (fire, rotate, brake, gear). NGUI sends OnPress(true) when a finger goes
/// down on it and OnPress(false) when it lifts. down holds while pressed; pushed is set by each
/// press and stays until ControlHandler uses it up.
/// </summary>
public class ControlButton : MonoBehaviour
{
	public bool down = false;
	public bool pushed = false;
	
	void OnPress(bool isDown)
	{
		down = isDown;
		if(isDown)
		{
			pushed = true;
		}
	}
	
	void OnDisable()
	{
		down = false;
		pushed = false;
	}
}
