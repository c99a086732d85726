/*
 * Routes the vehicle's trigger overlaps to game systems. It counts nested OOBTrigger volumes and
 * reports leaving the last one, and it hands drop-zone contact to whichever game modes are
 * enabled. Once Motorcycle_Controller.goodToGo is set, it treats any unlisted tag as a crash.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {

	public static BodyTrigger currentTrigger;
	
	int inTriggerCount;

	void Start(){
		currentTrigger=this;
		// Keeps this trigger from reporting the vehicle's own collider. This assumes the object
		// has a parent.
		if(transform.parent.GetComponent<Collider>()!=null){
			Physics.IgnoreCollision(GetComponent<Collider>(),transform.parent.GetComponent<Collider>());
		}
	}
	
	void OnTriggerExit(Collider obj){
		if(obj.gameObject.tag=="OOBTrigger"){
			// Overlapping areas are counted, so leaving one of two does not report an exit. Only
			// leaving the last one calls outNoFlyZone.
			inTriggerCount--;
			if(inTriggerCount==0){
				Motorcycle_Controller.self.outNoFlyZone();
			}
		}
	}
	void OnTriggerEnter(Collider obj){
		if(!LevelManager.playing){
			return;
		}

		// The play areas entered are counted for OnTriggerExit; the other tags below do nothing
		// here and are listed so they never reach the crash branch.
		if(obj.gameObject.tag=="OOBTrigger"){
			inTriggerCount++;
		}else if(obj.gameObject.tag=="IgnorePlane"){
			
		}else if(obj.gameObject.tag=="HoopTrigger"){
			if(Motorcycle_Controller.goodToGo){
				obj.GetComponent<LoopScript>().planeContact();
			}
		}else if(obj.gameObject.tag=="Finish" && Motorcycle_Controller.goodToGo){
			
		}else if(obj.gameObject.tag=="KaboomTrigger"){
			
		}else if(obj.gameObject.tag=="TunnelTrigger"){
			
		}else if(obj.gameObject.tag=="DropZone"){
			// Each mode flag is checked on its own, so more than one drop handler can run for a
			// single contact.
			if (DeleteTestStuff.current.isTransport && Game_Grabbing.currentGrabbable != null){
				Game_Grabbing.currentGrabbable.drop();
			}
			if(DeleteTestStuff.current.isMagnet){
				Game_Magnet.attemptDrop();
			}
			if (DeleteTestStuff.current.isRescue){
				Game_Passenger.attemptDrop();
			}
			if (DeleteTestStuff.current.isTutorial) {
				Game_Tutorial.attemptDrop();
			}
			if(DeleteTestStuff.current.isHerc){
				Game_Herc.attemptDrop();
			}

		} else if (obj.gameObject.tag == "PhysObj"){
		
		} else if(obj.gameObject.tag == "Boarding_1" || obj.gameObject.tag == "Boarding_2" || obj.gameObject.tag == "Passenger"){

		}else{
			Debug.Log("hit object:"+obj);
			if(Motorcycle_Controller.goodToGo){
				Moo_LevelFailed.reasonString = "You crashed!";
				LevelManager.LevelCrash();
			}
		}
	}
}
