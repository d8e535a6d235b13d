namespace AnimationOrTween
{
#region IEnums
	/// <summary>
	/// Tween's play direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the direction: -1 plays in reverse, 1 plays forward, 0 toggles.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do if the tweened object is currently disabled when it's time to play the tween.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// What to do when the tweened object is disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Uses the same signs as Direction: -1 disables after playing in reverse, 1 after playing
		/// forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
	#endregion
}
