/*
 * Fourteen event kinds, numbered from 0; each True/False pair splits hover, press, activate or
 * select.
 */
namespace AnimationOrTween {
	public enum Trigger {
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse
	}
}
