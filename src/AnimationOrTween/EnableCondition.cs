namespace AnimationOrTween
{
	/// <summary>
	/// Condition under which the game object containing the tween will be enabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Zero is the default, so an unset field does nothing.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
