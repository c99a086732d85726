/*
 * Two collision test directions: Up (0) and Down (1).
 */
namespace TerrainComposer2{
	public enum CollisionDirection{
		Up, Down
	}
}
