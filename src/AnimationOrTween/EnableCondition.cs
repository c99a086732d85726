/*
 * Three enable options, numbered 0 to 2 in declared order.
 */
namespace AnimationOrTween {
	public enum EnableCondition {
		DoNothing = 0,
		EnableThenPlay,
		IgnoreDisabledState,
	}
}
