namespace AnimationOrTween
{
	// Which way is the tween supposed to play?
	public enum Direction
	{
		/// <summary>
		/// Toggle is 0, so an unset direction toggles.
		/// </summary>
		Reverse = -1,   // Play in reverse
		Toggle = 0,     // In forward, in reverse afterwards (toggle)
		Forward = 1,    // Always play forward
	};
}
