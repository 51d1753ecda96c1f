// Stand-in for the rest of the Google Mobile Ads plugin (GoogleMobileAds.Api): not Google's code, and no ad
// service behind it. A request loads at once; showing or hiding an ad prints one line, as the screen would show it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string appId;

        /// <summary>
        /// No ad to serve: every request fails to load, as with no network.
        /// </summary>
        public static bool noFill;

        public static void Initialize(string appId)
        {
            MobileAds.appId = appId;
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public class AdRequest
    {
        public readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddExtra(string key, string value)
            {
                request.extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// What the banner, the interstitial and the reward video share.
    /// </summary>
    public class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        readonly string kind;
        AdRequest request;
        protected bool loaded;

        protected Ad(string kind)
        {
            this.kind = kind;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void LoadAd(AdRequest request)
        {
            this.request = request;
            loaded = !MobileAds.noFill;
            if (loaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        public void Destroy()
        {
            loaded = false;
        }

        protected void Print(string what)
        {
            Console.WriteLine(("[ad] " + kind + " " + what + " " + string.Join(" ", request.extras.Select(extra => extra.Key + "=" + extra.Value))).Trim());
        }

        /// <summary>
        /// Shows a full-screen ad, which is used up until the next LoadAd.
        /// </summary>
        protected void Play(Action whilePlaying)
        {
            if (loaded)
            {
                loaded = false;
                Print("shown");
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                whilePlaying();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class BannerView : Ad
    {
        bool shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner")
        {
        }

        public void Show()
        {
            if (loaded && !shown)
            {
                shown = true;
                Print("shown");
            }
        }

        public void Hide()
        {
            if (shown)
            {
                shown = false;
                Print("hidden");
            }
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base("interstitial")
        {
        }

        public void Show()
        {
            Play(() => { });
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        internal static RewardBasedVideoAd instance;

        /// <summary>
        /// The viewer closes each video before its end, so no reward is paid.
        /// </summary>
        public static bool closedBeforeReward;

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() : base("reward video")
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            LoadAd(request);
        }

        public void Show()
        {
            Play(() =>
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                if (!closedBeforeReward)
                {
                    OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
                }
            });
        }
    }
}
