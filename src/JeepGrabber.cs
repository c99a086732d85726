using UnityEngine;

/// <summary>
/// Holds inspector-set data only and has no behaviour of its own.
/// </summary>
public class JeepGrabber : MonoBehaviour {

	public bool snapToJeep1;
	public bool snapToJeep2;
	public GameObject myTarget;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
