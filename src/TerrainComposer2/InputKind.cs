/*
 * Six input sources, from Terrain (0) to Portal (5).
 */
using UnityEngine;

namespace TerrainComposer2{
	public enum InputKind{
		Terrain,Noise,Shape,File,Current, Portal
	}	
}
