using System.Collections.Generic;
using UnityEngine;

public class BoatScript : MonoBehaviour {
	
	private Transform myTransform;
	
	private Vector3 startPos;
	private Vector3 startAng;
	public float speed=1f;
	public float angle=1f;
	public static List<BoatScript> boats= new List<BoatScript>();
	
	public static void staticUpdate(){
		for(int i=0;i<boats.Count;i++){
			if(boats[i]!=null){
				boats[i].tick();
			}
		}
	}
	/// <summary>
	/// Drops boats destroyed since the last load (as by a scene reload) from the list, then restores
	/// each remaining boat's start pose.
	/// </summary>
	public static void cleanup(){
		boats.RemoveAll(b => b == null);
		foreach(BoatScript b in boats){
			b.resetMe();
		}
	}
	
	
	public void resetMe(){
		transform.position=startPos;
		transform.localEulerAngles=startAng;
	}
	
	public void Start(){
		startPos=transform.position;
		startAng=transform.localEulerAngles;
		myTransform=transform;
		boats.Add(this);
	}
	public void tick(){
		// Each tick moves the boat speed*0.04 units forward and turns it angle*0.04 degrees about
		// Y; speed 1 covers one unit every 25 ticks.
		myTransform.position+=transform.forward*speed*0.04f;
		myTransform.localEulerAngles+=Vector3.up*angle*0.04f;
	}
	
	
}
