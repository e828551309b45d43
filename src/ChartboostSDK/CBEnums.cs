namespace ChartboostSDK {

    /// <summary>
    /// For .ClickError delegate
    /// </summary>
	public enum CBClickError {                  
	    /// <summary>
	    /// Explicit numbers 0 to 3.
	    /// </summary>
	    UriInvalid              = 0,
	    UriUnrecognized         = 1,
	    AgeGateFailure          = 2,
	    Internal                = 3
	};

    /// <summary>
    /// For iOS 7 devices. To stay consistent with the game UI - clients can use this policy 
    /// to specify their policy for handling the transparent status bar.
    /// </summary>
    public enum CBStatusBarBehavior {
        /// <summary>
        /// Ignore is 0, the default.
        /// </summary>
        Ignore,
        RespectButtons, 
        Respect,
    };

    /// <summary>
    /// Chartboost advocates required certain levels to be tracked for proper feature functionality.  This is a slight
    /// deviation from our standard API template which prefers to used Int Constants over Enums to keep things
    /// backwards compatible and easier to use.  Since the order has always been 1 thru 5 we can standardize
    /// with an Enum.
    /// </summary>
    public enum CBLevelType {
        /// <summary>
        /// Starts at 1, so 0 is not a level type. The rest count up to 5.
        /// </summary>
        HIGHEST_LEVEL_REACHED   = 1,
        CURRENT_AREA,
        CHARACTER_LEVEL,
        OTHER_SEQUENTIAL,
        OTHER_NONSEQUENTIAL
    };
}
