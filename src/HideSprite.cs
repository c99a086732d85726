/*
 * Keeps a UISprite invisible: Awake sets its fill to zero, and LateUpdate forces the Filled type
 * with zero fill again every frame.
 */
using UnityEngine;

public class HideSprite : MonoBehaviour 
{
    private UISprite mySprite;
	
	public static bool isTesting
	{
		get
		{
			return false;
		}
	}
	
    // Use this for initialization
    void Awake() 
    {
		if(!isTesting)
		{
	        mySprite = GetComponent<UISprite>();
	        if (mySprite != null)
	        {
	            mySprite.fillAmount = 0.0f;
	        }
		}
    }

    void LateUpdate() 
    {
        if (mySprite != null)
        {
            mySprite.type = UIBasicSprite.Type.Filled;
            mySprite.fillAmount = 0.0f;
        }
    }
}
