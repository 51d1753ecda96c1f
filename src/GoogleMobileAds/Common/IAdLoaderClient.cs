/*
 * Declares a loader client contract: LoadAd takes an AdRequest, and the outcome arrives through a
 * failure event or a custom-template-loaded event.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Defines a native ad loader client.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs>
          OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
