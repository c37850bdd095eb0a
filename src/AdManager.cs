using UnityEngine;
using System;
using System.Collections.Generic;

#if UNITY_ANDROID
using GoogleMobileAds.Api;
#endif

#if UNITY_ANDROID
public class AdManager : MonoBehaviour
{

    // AdMob -----------------
    public delegate void AdCompleteDelegate();
    public AdCompleteDelegate AdComplete;

    static bool isSuperSonicInitialized = false;

    BannerView bannerView;

    private AdRequest request;
    private GameModel _gameModel;

    private string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";

    AdSize currentAdSize;
    AdPosition currentPosition;

    void Start()
    {
        // Get singleton reference
        _gameModel = GameModel.Instance;
    
        Initialize();
    }

    void Initialize()
    {
        string advertiserId = IronSource.Agent.getAdvertiserId();

        IronSource.Agent.setUserId(advertiserId);

        SetupSSAds();
    }

    // AdMob/SuperSonic Dynamic Ad manager -----------------




    public void SetupSSAds()
    {
        string appId = string.Empty;

            appId = "YOUR_IRONSOURCE_APP_KEY";

        IronSource.Agent.init(appId, new string[] { IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL });
        isSuperSonicInitialized = true;

        if (_gameModel.UseVideoAd)
        {
        }
        else
        {
            IronSource.Agent.loadInterstitial();
        }
    }

    ////////////////////////////////////////////
    //
    // IRON SOURCE method setup
    //
    ////////////////////////////////////////////

    void OnEnable()
    {
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;

        IronSource.Agent.shouldTrackNetworkState(true);

        if (UtilityHelper.DEBUG)
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent += VideoStartEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent += VideoEndEvent;
        }

        //intersitial events
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialCloseEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialShowFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialShowSuccessEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFailedEvent;

        if (UtilityHelper.DEBUG)
        {
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialOpenEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialClickEvent;
        }
    }

    void OnDisable()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("AdManager = OnDisable()");
        }

        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;

        IronSource.Agent.shouldTrackNetworkState(false);

        if (UtilityHelper.DEBUG)
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent -= VideoStartEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent -= VideoEndEvent;
        }

        IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialCloseEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialShowFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialShowSuccessEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialLoadFailedEvent;

        if (UtilityHelper.DEBUG)
        {
            IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialOpenEvent;
            IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialClickEvent;
        }
    }

    public bool PlayAd()
    {
        bool playedAd = false;

        bool isVideoAdAvailable = false;

        if (_gameModel.UseVideoAd)
        {
            isVideoAdAvailable = IronSource.Agent.isRewardedVideoAvailable();

            if (UtilityHelper.DEBUG)
            {
                Debug.Log("---- PlayVideoAd() - available " + isVideoAdAvailable);
            }

            if (isVideoAdAvailable)
            {
                playedAd = true;

                IronSource.Agent.showRewardedVideo();
            }

        }
        else
        {
            isVideoAdAvailable = IronSource.Agent.isInterstitialReady();

            if (UtilityHelper.DEBUG)
            {
                Debug.Log("---- PlayInterstitialAd() - available " + isVideoAdAvailable);
            }

            if (isVideoAdAvailable)
            {
                playedAd = true;

                IronSource.Agent.showInterstitial();

            }
            else
            {
                if (isSuperSonicInitialized)
                {
                    // the ad system is set up so we can try loading one
                    IronSource.Agent.loadInterstitial();
                }
                else
                {
                    // incase something went wrong when we set up the Ad System we can retry
                    SetupSSAds();
                }
            }
        }

        return playedAd;
    }

    ////////////////////////////////////////////
    //
    // IRON SOURCE event methods
    //
    ////////////////////////////////////////////

    //Invoked when the RewardedVideo ad view has opened.
    void RewardedVideoAdOpenedEvent()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("---- RewardedVideoAdOpenedEvent");
        }
    }

    // this is the handler for the Rewarded video
    void RewardedVideoAdClosedEvent()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("---- RewardedVideoAdClosedEvent");
        }

        AdComplete();
    }

    //Invoked when there is a change in the ad availability status.
    //@param - available - value will change to true when rewarded videos are available. 
    //You can then show the video by calling showRewardedVideo().
    //Value will change to false when no videos are available.
    void VideoAvailabilityChangedEvent(bool available)
    {
        bool isAvailable = available;

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("VideoAvailabilityChangedEvent " + isAvailable);
        }
    }

    void VideoStartEvent()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("VideoStartEvent");
        }
    }

    void VideoEndEvent()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("VideoEndEvent");
        }
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("RewardedVideoAdRewardedEvent");
        }
    }

    /************* Interstitial AdListener *************/
    //Invoked when the interstitial ad fails to load.
    //@param error - An object which represents the reason of failure
    void InterstitialLoadFailedEvent(IronSourceError error)
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("---- InterstitialLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        }

        // Analytic
        Dictionary<string, object> p = new Dictionary<string, object>();
        p.Add("Message", error.getDescription());

        AnalyticsServices.TrackEvent("ADS_SUPERSONIC_LOAD_INTERSTITIAL_FAILED", "Load Interstitial Ad Failed: " + p["Message"]);

    }

    void InterstitialOpenEvent()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("InterstitialAdOpenedEvent");
        }
    }

    void InterstitialShowFailedEvent(IronSourceError error)
    {

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("---- InterstitialShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        }

        // Analytic
        Dictionary<string, object> p = new Dictionary<string, object>();
        p.Add("Message", error.getDescription());

        AnalyticsServices.TrackEvent("ADS_SUPERSONIC_SHOW_INTERSTITIAL_FAILED", "Show Interstitial Ad Failed: " + p["Message"]);

        //try to load another if it was not available in the first place
        IronSource.Agent.loadInterstitial();
    }

    void InterstitialShowSuccessEvent()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("InterstitialShowSuccessEvent");
        }
    }

    void InterstitialClickEvent()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("InterstitialAdClickedEvent");
        }
    }

    void InterstitialCloseEvent()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("InterstitialCloseEvent");
        }

        IronSource.Agent.loadInterstitial();

        AdComplete();
    }

    ////////////////////////////////////////////
    //
    // ADMOB Banner setup
    //
    ////////////////////////////////////////////

    public void RequestBanner(AdSize adSize = null, AdPosition position = AdPosition.Bottom)
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("---- RequestBanner");
        }

        if (ReferenceEquals(adSize, null))
        {
            currentAdSize = AdSize.SmartBanner;
        }
        else
        {
            currentAdSize = adSize;
        }

        currentPosition = position;

        ClearBannerAd();
        DisplayAd();
    }

    void DisplayAd()
    {
        if (bannerView == null)
        {
            this.bannerView = new BannerView(adUnitId, currentAdSize, currentPosition);
        }

        AddAdEvents();

        if (this.request == null)
        {
            this.request = new AdRequest.Builder().Build();
        }

        this.bannerView.LoadAd(request);
    }

    public void ClearBannerAd()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            RemoveAdEvents();

            request = null;
            bannerView.Destroy();
            bannerView = null;
        }
    }

    public void HideBannerAd()
    {
        if (bannerView != null)
        {
            RemoveAdEvents();
            bannerView.Hide();
            ClearBannerAd();
        }
    }

    public void ShowBannerAd()
    {
        if (bannerView != null)
        {
            AddAdEvents();
            bannerView.Show();
        }
    }

    ////////////////////////////////////////////
    //
    // ADMOB EVENT HANDLERS
    //
    ////////////////////////////////////////////

    public void AddAdEvents()
    {
        if (UtilityHelper.DEBUG)
        {
            bannerView.OnAdLoaded += this.HandleOnBannerAdLoaded;
            bannerView.OnAdFailedToLoad += this.HandleOnBannerAdFailedToLoad;
            bannerView.OnAdOpening += this.HandleOnBannerAdOpening;
            bannerView.OnAdClosed += this.HandleOnBannerAdClosed;
            bannerView.OnAdLeavingApplication += this.HandleOnBannerAdLeavingApplication;
        }
    }

    public void RemoveAdEvents()
    {
        if (UtilityHelper.DEBUG)
        {
            bannerView.OnAdLoaded -= this.HandleOnBannerAdLoaded;
            bannerView.OnAdFailedToLoad -= this.HandleOnBannerAdFailedToLoad;
            bannerView.OnAdOpening -= this.HandleOnBannerAdOpening;
            bannerView.OnAdLeavingApplication -= this.HandleOnBannerAdLeavingApplication;
            bannerView.OnAdClosed -= this.HandleOnBannerAdClosed;
        }
    }

    public void HandleOnBannerAdLoaded(object sender, EventArgs args)
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("---- HandleOnBannerAdLoaded event received.");
        }
    }

    public void HandleOnBannerAdFailedToLoad(object sender, EventArgs args)
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("---- HandleOnBannerAdFailedToLoad event received.");
        }
    }

    public void HandleOnBannerAdOpening(object sender, EventArgs args)
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("---- HandleOnBannerAdOpened event received.");
        }
    }

    public void HandleOnBannerAdClosed(object sender, EventArgs args)
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("HandleOnBannerAdClosed event received.");
        }
    }

    public void HandleOnBannerAdLeavingApplication(object sender, EventArgs args)
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("HandleOnBannerAdLeavingApplication event received.");
        }
    }
}
#endif
