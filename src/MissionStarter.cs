/*
 * Puts mission start markers in the world. Each one finds its child parts by name, shows whether
 * its level has been passed, and opens that level's brief once the player's aircraft settles
 * inside its trigger. Every marker adds itself to a static list in Start, which LevelManager uses
 * to show the markers in freeplay and hide them elsewhere.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionStarter : MonoBase {
	[Header("AutoFilled - Start()")]
	public GameObject objInfoPanel;
	public GameObject objParticle;
	public GameObject star1Object;
	public GameObject star2Object;
	public GameObject star3Object;
	public TextMesh textMesh1;
	public TextMesh textMesh2;

	public bool copterInsideMe = false;
	public bool hasPassed;
	
	public int myLevelID = 1;
	
	private void Start() {
		crawlChildTransforms(transform);
		refreshPassedStatus();
		
		RegisterMissionStart(this);
	}
	
	/// <summary>
	/// A level counts as passed only when its stored value is exactly 1. Its title is taken from
	/// entry myLevelID*3+1 of the brief strings, so level 2 reads entry 7, with the first four
	/// characters removed.
	/// </summary>
	private void refreshPassedStatus() {
		hasPassed = PlayerPrefs.GetInt("level_passed_" + myLevelID, 0) == 1;
		
		if(textMesh1 != null && textMesh2 != null) {
			int index = myLevelID * 3 + 1;
			textMesh1.text = BriefReader.stringSources[index].Substring(4);
			textMesh2.text = BriefReader.stringSources[index].Substring(4);
		}
		
		if(star1Object != null &&  star2Object != null && star3Object != null) {
			star1Object.gameObject.SetActive(hasPassed);
			star2Object.gameObject.SetActive(!hasPassed);
			star3Object.gameObject.SetActive(!hasPassed);
		}
	}
	
	/// <summary>
	/// Searches depth first, matching names without regard to case; a later match overwrites an
	/// earlier one. The search stops going deeper once all seven references are found. The exact
	/// name "texte" fills textMesh1, and any name containing "texte (" fills textMesh2.
	/// </summary>
	public void crawlChildTransforms(Transform inTransform) {
				// loop over all children	
		string checkName = inTransform.name.ToLowerInvariant();
		
		if(checkName == "info") {
			objInfoPanel = inTransform.gameObject;
		}
		
		if(checkName == "particle") {
			objParticle = inTransform.gameObject;
		}
		
		if(checkName == "star1") {
			star1Object = inTransform.gameObject;
		}
		
		if(checkName == "star2") {
			star2Object = inTransform.gameObject;
		}
		
		if(checkName == "star3") {
			star3Object = inTransform.gameObject;
		}
		
		if(checkName == "texte") {
			textMesh1 = inTransform.GetComponent<TextMesh>();
		}
		
		if(checkName.IndexOf("texte (") > -1) {
			textMesh2 = inTransform.GetComponent<TextMesh>();
		}
		
		if(
			objInfoPanel != null && objParticle != null && star1Object != null && star2Object != null && star3Object != null && textMesh1 != null && textMesh2 != null
		) {
			return;
		}
		
		foreach(Transform child in inTransform) {
			crawlChildTransforms(child);
		}
	}
	
	
	public void hideBits() {
		this.gameObject.SetActive(false);
		objInfoPanel.gameObject.SetActive(false);
		objParticle.gameObject.SetActive(false);
		MeshRadar.removeTarget(objInfoPanel);
	}
	
	/// <summary>
	/// Re-reads the passed state first, because the level may have been passed since Start. That
	/// state decides the radar marker's two flags.
	/// </summary>
	public void showBits() {
		this.gameObject.SetActive(true);
		
		refreshPassedStatus();
		
		objInfoPanel.gameObject.SetActive(true);
		objParticle.gameObject.SetActive(true);
		MeshRadar.registerTarget(objInfoPanel, hasPassed, !hasPassed, false, false, false);
	}
	
	public static List<MissionStarter> starterList = new List<MissionStarter>();
	public void Update() {
		if(Motorcycle_Controller.playerCar == null) {
			return;
		}
		
		Vector3 delta = CameraFollow2D.self.transform.position - thisTransform.position;
		// Within 180 units (squared, 32400) the info panel is turned around the vertical axis to
		// face the camera. With the camera straight along +x, atan2 gives 0 and the yaw is -90.
		if(delta.sqrMagnitude < 180f * 180f) {
			float angle = Mathf.Atan2(delta.z, delta.x) * 180 / (Mathf.PI * -1)  - 90;
			objInfoPanel.transform.eulerAngles = new Vector3(objInfoPanel.transform.eulerAngles.x, angle, objInfoPanel.transform.eulerAngles.z);
		}
		
		// The brief opens only after the aircraft has run for more than 4 seconds and, while
		// inside, has nearly cut its engine (below 0.1) or nearly stopped (below 0.2). The flag is
		// cleared first so that the brief opens once.
		if(copterInsideMe == true && Motorcycle_Controller.playerCar != null && Motorcycle_Controller.playerCar.timeSinceStart > 4) {
			bool exit = false;
			if(Motorcycle_Controller.playerCar.enginePercentCombined < 0.1f) {
				exit = true;
			}
			
			if(Motorcycle_Controller.playerCar.thisBody.velocity.magnitude < 0.2f) {
				exit = true;
			}
			
			if(!exit)
				return;
			
			copterInsideMe = false;
			SoundHandler.playClip(SoundHandler.self.clip_missionStart, true);
			LevelManager.ShowBrief(myLevelID);
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		if(other.gameObject == null) {
			return;
		}
		Motorcycle_Controller mc = Motorcycle_Controller.getMCFromParent(other.gameObject);
		if(mc == null) {
			return;
		}
		
		if(Motorcycle_Controller.goodToGo == false) {
			return;
		}
		
		// Trigger events during a load are ignored, so spawning inside a marker does not count as
		// entering it.
		if(LevelManager.loading == true) {
			return;
		}
		copterInsideMe = true;
	}
	
	public void OnTriggerExit(Collider other) {
		if(other.gameObject == null) {
			return;
		}
		Motorcycle_Controller mc = Motorcycle_Controller.getMCFromParent(other.gameObject);
		if(mc == null) {
			return;
		}
		
		if(LevelManager.loading == true) {
			return;
		}
		copterInsideMe = false;
	}
	
	/// <summary>
	/// Null or repeated registrations are logged and skipped, so each marker appears in the list
	/// once.
	/// </summary>
	public static void RegisterMissionStart(MissionStarter inStarter) {
		if(inStarter == null) {
			Debug.Log("MissionStarter.RegisterMissionStart() - Null input! Oh no!");
			return;
		}
		if(starterList.Contains(inStarter) == true) {
			Debug.Log("MissionStarter.RegisterMissionStart() - Duplicate input! Oh no!");
			Debug.Log("Object: " + inStarter);
			return;
		}
		
		starterList.Add(inStarter);
	}
	
	public static void hideRegularMissions() {
		foreach(MissionStarter each in starterList) {
			each.hideBits();
		}
	}
	
	public static void showRegularMissions() {
		foreach(MissionStarter each in starterList) {
			each.showBits();
		}
	}
}
