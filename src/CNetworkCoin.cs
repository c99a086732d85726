/*
 * A CObject that the base Start marks as moving, so showMesh consults secondaryCheck, which keeps
 * it hidden whenever a mission is running.
 */
using UnityEngine;

public class CNetworkCoin : CObject {
	public int networkID;
	public int networkValue = 1;

	public override void Start () {
		base.Start ();
	}
	protected override bool secondaryCheck () {
		if( MissionManager.currentMission != null ){
			return false;
		}
		return base.secondaryCheck();
	}
}
