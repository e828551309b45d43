namespace AnimationOrTween
{
	/// <summary>
	/// DoNothing is 0, the default.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,				// Do not enable anything
		EnableThenPlay = 1,			// Enable, then start playing
		IgnoreDisabledState = 2,	// Play, temporarily ignoring the disabled state
	};
}
