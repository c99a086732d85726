using UnityEngine;

/// <summary>
/// Shows the average frame rate over each updateInterval on the attached TextMesh.
/// </summary>
public class HUDFPS : MonoBehaviour 
{	
	public float updateInterval = 0.5f;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval

	private float timeleft; // Left time for current interval
	
	public TextMesh mText;
	
	void  Start()
	{
		mText = GetComponent<TextMesh>();
		if( !mText )
		{
			Debug.Log("UtilityFramesPerSecond needs a TextMesh component!");
			enabled = false;
			return;
		}
		timeleft = this.updateInterval;
	}
	
	void  Update()
	{
		timeleft -= Time.deltaTime;
		// Frame rate scaled by timeScale. For example, deltaTime 0.02 at timeScale 1 adds 50, so
		// the average of these values is the shown FPS.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = string.Format("{0:F2} FPS",fps);
			
			mText.text = format;
		
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
