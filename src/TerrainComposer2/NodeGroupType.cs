/*
 * Two node group types: Select (0) and Mask (1).
 */
namespace TerrainComposer2{
	public enum NodeGroupType{
		Select,Mask
	}
}
