// The Batch SDK's own file (its enums), moved from src/ to stand beside the BatchPlugin stand-in.
namespace Batch {
    /// <summary>
    /// Both this and FailReason start with NETWORK_ERROR at 0.
    /// </summary>
    public enum AdsError {
        NETWORK_ERROR,
        NO_AD_AVAILABLE,
        UNKNOWN_PLACEMENT,
        UNEXPECTED_ERROR
    };

    public enum FailReason {
        NETWORK_ERROR,
        INVALID_API_KEY,
        DEACTIVATED_API_KEY,
        INVALID_CODE,
        UNEXPECTED_ERROR,
        MISMATCH_CONDITIONS
    };

    public enum CodeErrorInfoType {
        OFFER_PAUSED,
        OFFER_ALREADY_ACQUIRED,
        ALREADY_CONSUMED,
        OFFER_CAPPED,
        OFFER_EXPIRED,
        UNKNOWN_CODE,
        MISSING_CONDITIONS,
        OFFER_UNSUPPORTED,
        OFFER_NOT_STARTED,
        USER_NOT_TARGETED,
        SERVER_ERROR
    };

    /// <summary>
    /// Bit flags: Badge 1, Sound 2, Alert 4, combined with |.
    /// </summary>
    public enum IOSNotificationType {
        None = 0,
        Badge = 1 << 0,
        Sound = 1 << 1,
        Alert = 1 << 2
    };

    /// <summary>
    /// Android bits differ from iOS (Sound 1, Vibrate 2, Lights 4, Alert 8), so the two enums are
    /// not interchangeable.
    /// </summary>
    public enum AndroidNotificationType {
        None = 0,
		Sound = 1 << 0,
        Vibrate = 1 << 1,
        Lights = 1 << 2,
        Alert = 1 << 3
    };
}
