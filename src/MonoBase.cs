using UnityEngine;

/// <summary>
/// Base for scripts that reach their own transform, body and colliders often. Each is looked up on
/// first use and again once the cached one is destroyed (Game_Magnet destroys a pin's body and
/// later adds a new one).
/// </summary>
public class MonoBase : MonoBehaviour
{
	Transform _thisTransform;
	Rigidbody _thisBody;
	Collider _thisCollider;
	BoxCollider _thisBoxCollider;
	
	public Transform thisTransform
	{
		get
		{
			if(_thisTransform == null)
			{
				_thisTransform = transform;
			}
			return _thisTransform;
		}
	}
	
	public Rigidbody thisBody
	{
		get
		{
			if(_thisBody == null)
			{
				_thisBody = GetComponent<Rigidbody>();
			}
			return _thisBody;
		}
	}
	
	public Collider thisCollider
	{
		get
		{
			if(_thisCollider == null)
			{
				_thisCollider = GetComponent<Collider>();
			}
			return _thisCollider;
		}
	}
	
	public BoxCollider thisBoxCollider
	{
		get
		{
			if(_thisBoxCollider == null)
			{
				_thisBoxCollider = GetComponent<BoxCollider>();
			}
			return _thisBoxCollider;
		}
	}
}
