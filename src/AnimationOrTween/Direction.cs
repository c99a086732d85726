/*
 * Playback direction as a sign: Reverse -1, Toggle 0, Forward 1.
 */
namespace AnimationOrTween {
	public enum Direction {
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
