/*
 * Overlay, Max and Min reuse Method's values 2, 7 and 8.
 */
namespace TerrainComposer2{
	public enum MethodItem{
		Overlay = Method.Lerp,Max = Method.Max,Min = Method.Min
	}
}
