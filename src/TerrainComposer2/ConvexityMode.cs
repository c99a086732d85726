/*
 * Two convexity modes: Convex (0) and Concave (1).
 */
namespace TerrainComposer2{
	public enum ConvexityMode{
		Convex,
		Concave
	}
}
