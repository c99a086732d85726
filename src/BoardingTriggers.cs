/*
 * Marks a scene object as a pickup trigger, exit trigger or location, and keeps static state that
 * other code reads: whether a Boarding_1 or Boarding_2 collider is inside a location trigger, and
 * the most recently started pickup and exit triggers, which cleanup destroys.
 */
using UnityEngine;

public class BoardingTriggers : MonoBehaviour {
	public bool isLocation;
	public static bool inExitArea;
	public static bool inPickupArea=false;
	public bool isPickupTrigger;
	public bool isExitTrigger;
	public static int boardingTriggerID;

	public static BoardingTriggers pickupTrigger;
	public static int exitTriggerID;
	public static BoardingTriggers exitTrigger;

	public GameObject[] beacons;
	public GameObject myWalkway;
	
	public void SetActive(bool isEnabled){
		gameObject.SetActive(isEnabled);
	}
	
	void Start(){
		// Only direct children are searched; if several are named walkway_cube, the last one wins.
		foreach(Transform t in transform){
			if(t.name=="walkway_cube"){
				myWalkway=t.gameObject;
			}
		}
		if(isPickupTrigger){
			if(DeleteTestStuff.current!=null){
				if(DeleteTestStuff.current.doHideWalkway){
					if(myWalkway!=null){
						myWalkway.gameObject.SetActive(false);
					}
				}
			}
		}
		if(isExitTrigger){
			if(DeleteTestStuff.current!=null){
				if(DeleteTestStuff.current.doHideOtherWalkway){
					if(myWalkway!=null){
						myWalkway.gameObject.SetActive(false);
					}
				}
			}	
		}
		// cleanup does not reset these counters, so the suffix keeps rising. The first pickup
		// trigger started becomes, for example, Pickup1, and the next becomes Pickup2.
		// pickupTrigger refers to whichever one started last.
		if(isPickupTrigger){
			boardingTriggerID++;
			pickupTrigger=this;
			name=name+""+boardingTriggerID;
			MeshRadar.registerTarget(gameObject,true,false,false,false,false);
		}
		if(isExitTrigger){	
			exitTriggerID++;
			name=name+""+exitTriggerID;
			exitTrigger=this;
		}
	}
	/// <summary>
	/// This also takes the object off the radar, undoing the registration that pickup triggers make
	/// in Start. showBeacons does not register it again.
	/// </summary>
	public void clearBeacons(){
		foreach (GameObject b in beacons) {
			b.SetActive(false);
		}
		MeshRadar.removeTarget(gameObject);
	}
	public void showBeacons(){
		foreach (GameObject b in beacons) {
			b.SetActive(true);
		}
	}
	void OnTriggerExit(Collider obj){
		if(isLocation){
			if(obj.gameObject.tag=="Boarding_1"){
				inPickupArea=false;
			}
			if(obj.gameObject.tag=="Boarding_2"){
				inExitArea=false;
			}
		}
		
	}
	void OnTriggerEnter(Collider obj){
		if(isLocation){
			if(obj.gameObject.tag=="Boarding_1"){
				inPickupArea=true;
			}
			if(obj.gameObject.tag=="Boarding_2"){
				inExitArea=true;
			}
			
		}
	}
	public static void cleanup(){
		inExitArea=false;
		inPickupArea=false;
		if(pickupTrigger!=null){
			DestroyImmediate(pickupTrigger.gameObject);
		}
		if(exitTrigger!=null){
			DestroyImmediate(exitTrigger.gameObject);
		}
	}
}
