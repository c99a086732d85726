/*
 * Nine methods numbered 0 to 8: six math, then three procedural.
 */
namespace TerrainComposer2{
	public enum Method{
		// Math
		Add,Subtract,Lerp,Multiply,Divide,Difference,

		//Procedural
		Average,Max,Min
	}
}
