/*
 * File input kinds: Image (0) or RawImage (1).
 */
using UnityEngine;

namespace TerrainComposer2{
	public enum InputFile{
		Image,RawImage
	}	
}
