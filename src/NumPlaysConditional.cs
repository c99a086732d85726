/*
 * Destroys its GameObject on Start once LevelManager.numPlays exceeds two, logging the count
 * first.
 */
using UnityEngine;

public class NumPlaysConditional : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if( LevelManager.numPlays > 2 ){
			Debug.Log("NumPlaysConditional - Consider removing - Num plays: " + LevelManager.numPlays );
			Destroy(transform.gameObject);
		}
	}
}
