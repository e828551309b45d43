/*
 * Fourteen tween triggers numbered 0 to 13 in declared order, so inserting a member shifts every
 * later value.
 */
namespace AnimationOrTween
{
	public enum Trigger
	{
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
        OnSelectFalse,
	}
}
