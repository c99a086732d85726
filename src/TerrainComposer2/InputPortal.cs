/*
 * Portal input reads either Result (0) or PortalList (1).
 */
namespace TerrainComposer2{
	public enum InputPortal{
		Result, PortalList
	}
}
