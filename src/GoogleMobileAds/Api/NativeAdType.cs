namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Indicates the |NativeAdType|'s Native Ads formats are supported.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Indicates a custom template native ad format.
        /// </summary>
        CustomTemplate
    }
}
