namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Global SDK settings, implemented per platform. The app id given to Initialize is the one all
    /// later ad requests are made with.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the Google Mobile Ads SDK.
        /// <param name="appId">The application Id to make all ad requests with.</param>
        /// </summary>
        void Initialize(string appId);

        /// <summary>
        /// Sets the global app volume between 0.0f and 1.0f.
        /// </summary>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets the global app muted status.
        /// </summary>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Sets the pause-on-background state for the app on iOS.
        /// </summary>
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
