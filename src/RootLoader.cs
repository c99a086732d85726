using UnityEngine;

/// <summary>
/// Which app store this build is for, worked out from the platform it runs on.
/// </summary>
public class RootLoader : MonoBehaviour
{
	public enum StoreType
	{
		None,
		GooglePlay,
		AppStore
	}
	
	public static StoreType getStore
	{
		get
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				return StoreType.GooglePlay;
			}
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return StoreType.AppStore;
			}
			return StoreType.None;
		}
	}
}
