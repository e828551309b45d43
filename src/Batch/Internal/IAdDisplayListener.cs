namespace Batch.Internal {
    /// <summary>
    /// Internal, with one argument-free call per ad display outcome.
    /// </summary>
    internal interface IAdDisplayListener {
        /// <summary>
        /// Called when no ad was displayed.
        /// This may be because there was no ad available for the context and that no fallback targeting matched.
        /// This may also because there was an error during display or the user is not eligible.
        /// Check the internalError for additional informations.
        /// </summary>
        void FireNoAdDisplayed();
        void FireAdDisplayed();
        void FireAdClosed();
        void FireAdCancelled();
        void FireAdClicked();
    }
}
