/*
 * Five kinds of Current input, Blur (0) through EdgeDetect (4).
 */
namespace TerrainComposer2{
	public enum InputCurrent{
		Blur,Expand,Shrink,Distortion,EdgeDetect
	}
}
