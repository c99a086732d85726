using UnityEngine;

/// <summary>
/// The open world's mission runner. Nothing in this build starts one, so currentMission stays null
/// and CObject and CNetworkCoin treat the world as free play.
/// </summary>
public class MissionManager : MonoBehaviour
{
	public static MissionManager currentMission;
}
