using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The radar's blips. Each registered object gets a marker on MooHud.self.radar_quad, placed every
/// LateUpdate where the object lies from the aircraft: the aircraft's heading points up the quad,
/// and anything farther than range sits on the edge. The flags given at registration pick the
/// blip's colour (the first one set wins; none set gives the plain blip used for the exit).
/// </summary>
public class MeshRadar : MonoBehaviour
{
	public class Blip
	{
		public GameObject target;
		/// <summary>
		/// 0 plain, then 1 to 5 for the flags in order: blue, red, green, yellow, white.
		/// </summary>
		public int colour;
		public GameObject marker;
	}
	
	public static List<Blip> blips = new List<Blip>();
	
	/// <summary>
	/// World distance shown at the quad's edge.
	/// </summary>
	public float range = 200f;
	/// <summary>
	/// The quad's half size in its own units.
	/// </summary>
	public float radius = 0.5f;
	
	/// <summary>
	/// Registering an object again replaces its blip.
	/// </summary>
	public static void registerTarget(GameObject inTarget, bool blue = false, bool red = false, bool green = false, bool yellow = false, bool white = false)
	{
		removeTarget(inTarget);
		Blip b = new Blip();
		b.target = inTarget;
		b.colour = blue ? 1 : red ? 2 : green ? 3 : yellow ? 4 : white ? 5 : 0;
		blips.Add(b);
	}
	
	public static void registerTarget(Component inTarget)
	{
		registerTarget(inTarget.gameObject);
	}
	
	public static void removeTarget(GameObject inTarget)
	{
		for(int i = blips.Count - 1; i > -1; i--)
		{
			if(blips[i].target == inTarget)
			{
				dropMarker(blips[i]);
				blips.RemoveAt(i);
			}
		}
	}
	
	public static void clearTargets()
	{
		foreach(Blip b in blips)
		{
			dropMarker(b);
		}
		blips.Clear();
	}
	
	static void dropMarker(Blip b)
	{
		if(b.marker != null)
		{
			Destroy(b.marker);
		}
	}
	
	void LateUpdate()
	{
		if(Motorcycle_Controller.self == null || MooHud.self == null || MooHud.self.radar_quad == null)
		{
			return;
		}
		Transform plane = Motorcycle_Controller.self.transform;
		// Turning by minus the heading puts what lies ahead of the aircraft at the top of the quad.
		Quaternion toRadar = Quaternion.Euler(0f, -plane.eulerAngles.y, 0f);
		for(int i = blips.Count - 1; i > -1; i--)
		{
			Blip b = blips[i];
			// A target destroyed with its level leaves the radar.
			if(b.target == null)
			{
				dropMarker(b);
				blips.RemoveAt(i);
				continue;
			}
			if(b.marker == null)
			{
				b.marker = new GameObject("blip_" + b.colour + "_" + b.target.name);
				b.marker.transform.parent = MooHud.self.radar_quad.transform;
			}
			if(b.marker.activeSelf != b.target.activeSelf)
			{
				b.marker.SetActive(b.target.activeSelf);
			}
			Vector3 delta = toRadar * (b.target.transform.position - plane.position);
			Vector3 onQuad = new Vector3(delta.x, delta.z, 0f) / range;
			if(onQuad.magnitude > 1f)
			{
				onQuad = onQuad.normalized;
			}
			b.marker.transform.localPosition = onQuad * radius;
		}
	}
}
