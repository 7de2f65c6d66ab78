namespace AnimationOrTween
{
    /// <summary>
    /// What happens when the animation finishes playing and the direction remains the same.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// With -1 set explicitly, DoNotDisable is 0 and DisableAfterForward is 1.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable,
        DisableAfterForward
    }
}
