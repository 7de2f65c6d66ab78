namespace AnimationOrTween
{
    /// <summary>
    /// Type of trigger used by the tween effects.
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// No explicit values here. Inserting or reordering members changes the choices already
        /// stored in scenes.
        /// </summary>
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
