namespace AnimationOrTween
{
	/// <summary>
	/// Direction that will be played in the tween animation.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Signed values let a direction multiply a step or compare by sign; Toggle is zero.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
