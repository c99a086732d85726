/*
 * Base component for level objects whose visibility an outside caller switches through showMesh.
 * Start registers the object with CObjectManager, caches its transform, start pose, Rigidbody and
 * Renderer, and puts the body to sleep. showMesh works out the enabled state and syncs the
 * renderer. On a change, or on the first call, it keeps the static activeMoverList current for
 * moving objects and calls stateChanged, which by default activates or deactivates the GameObject.
 * Tick adds an optional bob-and-turn animation around the cached start pose, and static helpers
 * find the player's bike from a collider or test distance to lastPlayerVec.
 */
using UnityEngine;
using System.Collections.Generic;

public class CObject : MonoBehaviour {
	public float reservedTime = 0;
	[HideInInspector] public Transform _thisTransform;
	[HideInInspector] public Rigidbody _body;
	public bool m_destroyInMissionMode = false;

	public bool m_isCollectable = false;				// Can this object be collected by the player?
	public bool m_alwaysEnabled = false;				// Hides the "on to screen" checks
	public bool m_spins = false;
	public bool m_mustDestroyOnClear = false;			// Mostly used for collision objects around the level

	public enum PickupState {						// Enum to determine if the object is ready to be collected, or returning to reset point ( and thus inaccessible )
		state_ready,
		state_regenerating,
		state_fan_spinning
	}

	float spinVal = 0;
	Renderer _renderer;
	/// <summary>
	/// Shared by all instances: showMesh adds moving objects while they are shown and removes them
	/// when hidden, and activeMoverCount prunes entries whose objects were destroyed.
	/// </summary>
	public static List<CObject> activeMoverList = new List<CObject>();
	[HideInInspector] public bool isMovingObject = false;
		public bool isVehicleWihchChangesLanes = false;

	PickupState _state;
	public PickupState m_state{
		get {
			return _state;
		}
		set {
			_state = value;
		}
	}


	protected Motorcycle_Controller _lastCar;
	
	public SkinnedMeshRenderer SMRenderer;
	[HideInInspector] protected bool _currentlyEnabled;
	[HideInInspector] protected bool _previouslyEnabled;
	private bool _nearPlayerCached;
	protected Vector3 _startPos = Vector3.zero;
	protected Vector3 _startRotation = Vector3.zero;
	public int lastReservedBy = -1;
	[HideInInspector] public float m_hideTime = -1;
	[HideInInspector] public bool m_active = true;
	public int myGridValue = -1;
	public int originalGridValue = -1;
	public float lowBoundX = -1f;
	public float highBoundX = -1f;
	public float lowBoundY = 1f;
	public float highBoundY = 1f;
	public Vector3 getStartPosition(){
		return _startPos;
	}
	public virtual void ResetObject(){
		reservedTime = 0;
	}
	public virtual void PositionChanged() {
		
	}
	
	public virtual void Start () {
		// Destroy takes effect at the end of the frame, so the rest of Start still runs and the
		// object is still registered.
		if( m_destroyInMissionMode && MissionManager.currentMission != null ){
			Destroy( gameObject );
		}
		if( this is CNetworkCoin ){
			isMovingObject = true;
		}
		CObjectManager.registerObject(this);
		setInitialValues();
		if( _body != null ){
			_body.Sleep();
		}
	}
	public virtual void RestoreMe() {
	}
	public virtual void UpdateQuality(){
	}
	public void setInitialValues(){
		_thisTransform = transform;
		_startPos = _thisTransform.position;
		_startRotation = _thisTransform.localEulerAngles;
		_state = m_state;
		_body = GetComponent<Rigidbody>();
		// myLastX and myLastZ are static, so each object's setInitialValues overwrites the values
		// stored by the previous one.
		myLastX = _thisTransform.position.x;
		myLastZ = _thisTransform.position.z;
		_renderer = GetComponent<Renderer>();
	}
	
	public static float lastPlayerX =  0;
	public static float lastPlayerZ = 0;
	public static Vector3 lastPlayerVec = Vector3.zero;
	
	public static float myLastX =  0;
	public static float myLastZ = 0;
	
	public static  float _dvNearDistance = 68;
	static float _nearPlayerCutoff = 1600f;
	/// <summary>
	/// Walks up the parent chain recursively until it reaches the player car's transform, returning
	/// null at the root; only the player's bike is recognised, and Motorcycle_Controller.playerCar
	/// must be set (see goodToGo).
	/// </summary>
	public Motorcycle_Controller getCarParent( Transform inTransform ){
		if( inTransform == Motorcycle_Controller.playerCar.transform ){
			return inTransform.GetComponent<Motorcycle_Controller>();
		}
		if (inTransform.parent == null) {
			return null;
		}
		return getCarParent( inTransform.parent );
	}
	
	/// <summary>
	/// Only colliders named "Collider" or "CollidersBox" count, and the search starts at their
	/// parent; _lastCar is cleared first, so a failed check leaves it null.
	/// </summary>
	protected virtual bool CarFromCollider( Collider inObj ){
		_lastCar = null;
		if( inObj.gameObject.name == "Collider" || inObj.gameObject.name == "CollidersBox" ){
			if( inObj.transform.parent != null ){
				Motorcycle_Controller mcy = getCarParent( inObj.transform.parent );
				if( mcy != null ){
					_lastCar = mcy;
					return true;
				}
			}
		}
		return false;
	}
	public virtual void Tick() {
		// For basic spin behaviour;
		if( m_spins ) {
			spinVal += Time.deltaTime;
			// Bob height is |sin(t*2.1)|*0.25, so the object rises between 0 and 0.25 units above
			// its start, while the yaw swings up to 50 degrees either side of the start rotation.
			_thisTransform.position = _startPos + new Vector3(0, Mathf.Abs(Mathf.Sin(spinVal * 2.1f)) * 0.25f , 0);
			_thisTransform.localEulerAngles = _startRotation + new Vector3(0, Mathf.Sin(spinVal * 2.4486f) * 50, 0);
		}
	}
	

	public bool currentlyEnabled{
		get { return _currentlyEnabled || m_alwaysEnabled; }
	}
	public static void resetMoverList(){
		// An existing empty list is kept, and a new list is created only when the list is null or
		// non-empty.
		if (activeMoverList == null || activeMoverList.Count > 0) {
			activeMoverList = new List<CObject>();
		}
	}
	public static int activeMoverCount{
		get {
			// Walks backwards so RemoveAt does not skip the next entry; destroyed Unity objects
			// compare equal to null and are dropped here.
			for( int i = activeMoverList.Count -1; i > -1; i-- ){
				if( activeMoverList[i] == null ){
					activeMoverList.RemoveAt( i );
				}
			}
			return activeMoverList.Count;
		}
	}
	protected virtual bool secondaryCheck(){
		return true;
	}
	bool firstMeshCall = true;
	public virtual bool showMesh( bool inVal, bool doDebug = false ) {
		_previouslyEnabled  = _currentlyEnabled;
			var was = _currentlyEnabled;
			if (isMovingObject) {
				// && binds tighter than ||, so this is m_alwaysEnabled || (inVal &&
				// secondaryCheck()); subclasses can veto showing only for moving objects.
				_currentlyEnabled = m_alwaysEnabled ||  inVal && secondaryCheck();
			}
			else {
				_currentlyEnabled = m_alwaysEnabled ||  inVal;
			}
			if (_renderer != null && _renderer.enabled != currentlyEnabled){
				_renderer.enabled = _currentlyEnabled;
			}
			// firstMeshCall forces the first call through even without a change, so an object
			// asked to stay hidden still gets stateChanged(false) and is deactivated once.
			if( was != _currentlyEnabled || firstMeshCall ){
				firstMeshCall = false;
				if( isMovingObject ){
					if( _currentlyEnabled ){
						if (!activeMoverList.Contains(this)) { activeMoverList.Add( this); }
					}
					else {
						if (activeMoverList.Contains(this)) {
							activeMoverList.Remove (this);
						}
					}
				}
				stateChanged( _currentlyEnabled );
			}
			
			return _currentlyEnabled;
	}

	/// <summary>
	/// Default reaction to a visibility change; overriding this lets a subclass keep its GameObject
	/// active while hidden.
	/// </summary>
	public virtual void stateChanged( bool currVal ){
		gameObject.SetActive(currVal);
	}
	
	public static bool goodToGo {
		get { return Motorcycle_Controller.playerCar != null; }
	}
	public bool nearPlayerCached {
		get { return _nearPlayerCached; }
	}
	public static bool s_isNearPlayer(Transform inTransform)
	{

		if( inTransform != null 
		   && goodToGo) 
		{

			// Squared distance avoids a square root: 1600 means within 40 units of the cached
			// lastPlayerVec rather than the car's live position.
			if ((inTransform.position - lastPlayerVec).sqrMagnitude < _nearPlayerCutoff ) 
			{ 
				return true;
			}
		}
		else {
		}
		return false;
	}
}
