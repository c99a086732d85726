/*
 * Its single member shares InputTerrain.Collision's value, 5, so casts between the two enums
 * match.
 */
namespace TerrainComposer2{
	public enum InputTerrainHeight{
		Collision = InputTerrain.Collision
	}
}
