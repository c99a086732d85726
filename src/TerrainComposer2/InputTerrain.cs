/*
 * Six terrain readings, from Height (0) to Collision (5).
 */
namespace TerrainComposer2{
	public enum InputTerrain{
		Height,Angle,Normal,Convexity,Splatmap, Collision
	}
}
