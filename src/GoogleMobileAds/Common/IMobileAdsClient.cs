namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This interface represents an IMobileAdsClient. It
    /// contains methods that apply to the mobile ads SDK as a whole,
    /// and is used to bridge API calls to the underlying platform-specific
    /// implementation.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the Google mobile ads SDK. Call this method before
        /// loading any ads to ensure that all network requests can be serviced.
        /// </summary>
        /// <param name="appId">
        /// Your Google AdMob App ID. This uniquely identifies your app,
        /// and can be found on the "Manage your apps" screen at
        /// https://apps.admob.com/
        /// </param>
        void Initialize(string appId);

        /// <summary>
        /// Sets the volume for the Google mobile ads SDK.
        /// </summary>
        /// <param name="volume">
        /// Valid values are from 0.0f to 1.0f, inclusive. 0.0f represents silence,
        /// while 1.0f represents full volume. If not specified, the default volume will be 1.0f.
        /// </param>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets whether the app is muted for the Google mobile ads SDK.
        /// </summary>
        /// <param name="muted">
        /// If the flag is set to true, the Google mobile ads SDK will mute all audio
        /// being served for the current app. If the flag is set to false then any
        /// sounds being served for the current app will be un-muted. If not set, the
        /// default is false.
        /// </param>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Sets whether Google mobile ads SDK observes
        /// applicationWillTerminateNotification and pauses on
        /// applicationDidEnterBackgnround (true) or will terminate on
        /// applicationWillTerminateNotification and run in background in a limited
        /// capacity.
        /// </summary>
        /// <param name="pause">If set to true iOS ads SDK will pause during
        /// background</param>
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
