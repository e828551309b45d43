namespace AnimationOrTween
{
	/// <summary>
	/// Signs match Direction: 1 for forward, -1 for reverse.
	/// </summary>
	public enum DisableCondition
	{
		DoNotDisable = 0,			// Do not disable
		DisableAfterForward = 1,	// Disable on finished forward playback
		DisableAfterReverse = -1,	// Disable after reverse playback
	};
}
