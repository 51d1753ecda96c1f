/*
 * Loads and shows Google Mobile Ads banner, interstitial and rewarded video ads, and reacts to
 * their lifecycle events. Start initializes the SDK and attaches the rewarded-video singleton's
 * handlers once. Two seconds later it runs RequestAds to load an interstitial and a rewarded
 * video; the banner is created only when RequestBanner is called. Every request is built by
 * CreateAdRequest from a stored consent flag. A closed interstitial is replaced and a closed
 * rewarded video is reloaded, so each is ready for the next show. Interstitial events also drive
 * the splash flow through GameData, and a granted reward calls into UIManager.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
    /// <summary>
    /// Must be assigned in the scene: HandleRewardBasedVideoRewarded takes its UIManager component
    /// to grant coins.
    /// </summary>
    public GameObject uiManager = null;

    /// <summary>
    /// Created by RequestBanner; ShowBanner and HideBanner dereference it, so RequestBanner must
    /// have run before either is called.
    /// </summary>
    private BannerView bannerView;
    /// <summary>
    /// Replaced on every RequestInterstitial call after the previous instance is destroyed, so
    /// handlers are registered on each new instance.
    /// </summary>
    private InterstitialAd interstitial;
    /// <summary>
    /// The SDK's shared singleton is never recreated, so its event handlers are attached only once,
    /// in Start.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;

    float deltaTime = 0.0f;
    static string outputMessage = string.Empty;

    /// <summary>
    /// Only a setter is exposed, and it writes the static field shared by all instances.
    /// </summary>
    public static string OutputMessage
    {
        set { outputMessage = value; }
    }

    // Use this for initialization
    public void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";

        // Initialize the Google Mobile Ads SDK.
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(appId);

        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;


        // Invoke finds RequestAds by name, so renaming that method breaks the delayed load.
        Invoke("RequestAds", 2f);
    }


    public void Update()
    {
        // Exponential moving average of frame time that closes 10% of the gap each frame. For
        // example, starting from 0 with 0.016 s frames it becomes 0.0016, then about 0.0030.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    private AdRequest CreateAdRequest()
    {
        // When the saved EUConsent preference is exactly the string "true", the request carries
        // the npa=1 extra, which asks for non-personalized ads. Any other value or a missing key
        // gives a default request.
        if (PlayerPrefs.GetString("EUConsent") == "true")
        {
            return new AdRequest.Builder().AddExtra("npa", "1").Build();
        }
        else
        {
            return new AdRequest.Builder().Build();
        }
    }

    public void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // Clean up banner ad before creating a new one.
        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
        }

        // Create a smart banner at the bottom of the screen.
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Register for ad events.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        // Load a banner ad.
        this.bannerView.LoadAd(this.CreateAdRequest());
    }

    public void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Clean up interstitial ad before creating a new one.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }

        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        this.interstitial.LoadAd(this.CreateAdRequest());
    }

    public void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";

        // Reloads the singleton in place; nothing is destroyed or re-registered because its
        // handlers were attached in Start.
        this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);
    }

    public void ShowBanner()
    {
        // Ad removal is stored as the string "true" under isAdsRemoved, which IAPManager writes
        // after the noads purchase.
        if (PlayerPrefs.GetString("isAdsRemoved") != "true")
        {
            this.bannerView.Show();
        }
    }

    public void HideBanner()
    {
        this.bannerView.Hide();
    }

    public void ShowInterstitial()
    {
        // The loaded check comes first. When ads are removed and an ad is loaded, nothing is shown
        // and nothing is printed.
        if (this.interstitial.IsLoaded())
        {
            if (PlayerPrefs.GetString("isAdsRemoved") != "true")
            {
                interstitial.Show();
            }
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet");
        }
    }

    public void ShowRewardBasedVideo()
    {
        // Not gated by isAdsRemoved, so rewarded videos still play after the noads purchase.
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
        else
        {
            MonoBehaviour.print("Reward based video ad is not ready yet");
        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");

        // When the splash flow requested this load, GameData.isSplashReady signals that an
        // interstitial is available.
        if (GameData.isFromSplash)
        {
            GameData.isSplashReady = true;
        }
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");

        if (GameData.isFromSplash)
        {
            // Looks the object up by name instead of using the uiManager field. A GameObject named
            // exactly UIManager must exist when the ad opens from the splash.
            GameObject.Find("UIManager").GetComponent<UIManager>().SplashDisable();
        }
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
        // A shown interstitial cannot be shown again, so a new one is created and loaded right
        // away; RequestInterstitial destroys the old instance.
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");

        // Reloads after one second so a video is ready for the next ShowRewardBasedVideo.
        Invoke("RequestRewardBasedVideo", 1f);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

        // The ad's reward type and amount are only logged; the grant itself comes from
        // UIManager.CoinRewards.
        uiManager.GetComponent<UIManager>().CoinRewards();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion

    /// <summary>
    /// Called by name from Start's Invoke; the banner is not loaded here.
    /// </summary>
    void RequestAds()
    {
        RequestInterstitial();
        RequestRewardBasedVideo();
    }
}
