/*
 * Makes an object fall at 10 units per second while wobbling its X and Z rotation, then destroys
 * it after timeoutTime physics steps.
 */
using UnityEngine;

public class Parachuter : MonoBehaviour {

	int fixedFrameCount = 0;
	[HideInInspector] public int timeoutTime = 120;

	float sinFactor = 0.5f;
	float cosFactor = 0.5f;
	float wiggleFactor = 0.2f;
	// Use this for initialization
	void Start () {
		// Frequencies are 2 to 3 with a random sign each, and wobble amplitude is 2 to 3 degrees.
		sinFactor = 2f + Random.value;
		cosFactor = 2f + Random.value;
		if( Random.value > 0.5f ){
			sinFactor *= -1f;
		}
		if( Random.value > 0.5f ){
			cosFactor *= -1f;
		}
		wiggleFactor = 2 + Random.value * 1f;
	}
	void FixedUpdate () {
		fixedFrameCount++;
		// Destroy ourselves
		if( fixedFrameCount == timeoutTime ){
			Destroy( transform.gameObject );
		}
	}
	// Update is called once per frame
	void Update () {
		transform.localEulerAngles = new Vector3(
			Mathf.Sin(Time.time * sinFactor) * wiggleFactor,
			transform.localEulerAngles.y,
			Mathf.Cos(Time.time * cosFactor) * wiggleFactor
		);
		transform.position += Vector3.up * -Time.deltaTime * 10f;
	}
}
