namespace AnimationOrTween
{
	/// <summary>
	/// Condition under which the game object containing the tween will be disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values mirror Direction, so a played direction compares directly to this condition.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
