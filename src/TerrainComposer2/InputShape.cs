/*
 * Four shape inputs, from Circle (0) to Constant (3).
 */
namespace TerrainComposer2{
	public enum InputShape{
		Circle,Gradient,Rectangle,Constant	
	}	
}
