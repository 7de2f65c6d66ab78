namespace AnimationOrTween
{
    /// <summary>
    /// Animation direction.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Reverse and Forward have opposite signs. Toggle is zero.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
