namespace AnimationOrTween
{
	/// <summary>
	/// Determines if the state of the target game object should affect the playback of the tween.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// The explicit values keep saved settings stable even if members are reordered.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2
	}
}
