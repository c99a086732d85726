/*
 * Two collision modes: Height (0) and Mask (1).
 */
namespace TerrainComposer2{
	public enum CollisionMode{
		Height, Mask
	}	
}
