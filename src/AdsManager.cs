/*
 * Serves banner, interstitial and rewarded video ads through Google Mobile Ads, falls back to
 * Unity Ads for rewarded video when no Google video is loaded, and passes any request it cannot
 * meet to the next controller in the chain. Init stores the master controller that rewards are
 * reported to and initializes Unity Ads with unityID. Banners and interstitials load on request
 * and are shown only once loaded and while PrefInfo says ads are on. The rewarded video is a
 * shared instance: its handlers are attached once, closing a video starts loading the next, and
 * the handlers are detached on destroy.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Ad controller in a chain of IAdsController: Google Mobile Ads, with Unity Ads as the rewarded
/// fallback; what neither can do is handed to next.
/// </summary>
public class AdsManager : MonoBehaviour, IAdsController
{
    /// <summary>
    /// Receives OnRewarded from both ad networks; it is set by Init, so rewards need Init to have
    /// run.
    /// </summary>
    public MasterAdsController masterAdsController;
    /// <summary>
    /// Next controller in the chain; when null, unmet show requests return false or do nothing.
    /// </summary>
    public IAdsController next;

    BannerView bannerView;
    InterstitialAd interstitial;
    /// <summary>
    /// Taken from RewardBasedVideoAd.Instance in LoadRewardedVideo; it stays null until that runs,
    /// which ShowRewardedVideo checks for.
    /// </summary>
    RewardBasedVideoAd rewardBasedVideoAd;

    public string bannerID = "";
    public string fullBannerID = "";
    public string rewardID = "";
    public string unityID;

    int countInitBanner;
    int countInitFullBanner = 2;
    /// <summary>
    /// Set once the rewarded-video handlers are attached, so later LoadRewardedVideo calls don't
    /// attach them twice and OnDestroy knows whether to detach them.
    /// </summary>
    bool eventLoaded;
    int count;
    /// <summary>
    /// Set by HandleAdLoaded; ShowBanner shows nothing from this network until it is true.
    /// </summary>
    bool bannerLoaded;

    public void Init(MasterAdsController ctr)
    {
        Debug.Log("INIT AD");
        masterAdsController = ctr;
        Advertisement.Initialize(unityID);
    }

    void OnDestroy()
    {
        // The rewarded video ad is shared by every scene; a reloaded scene's manager takes over its events.
        if (eventLoaded)
        {
            rewardBasedVideoAd.OnAdLoaded -= HandleRewardBasedVideoLoaded;
            rewardBasedVideoAd.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideoAd.OnAdOpening -= HandleRewardBasedVideoOpened;
            rewardBasedVideoAd.OnAdStarted -= HandleRewardBasedVideoStarted;
            rewardBasedVideoAd.OnAdClosed -= HandleRewardBasedVideoClosed;
            rewardBasedVideoAd.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideoAd.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
        }
    }

    public void RequestBanner()
    {
        // Each call builds a new bottom banner; LoadBanner calls this only while bannerView is
        // null, so it keeps a single banner.
        bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);
        LoadBannerEvents();
        // Loading finishes asynchronously, and HandleAdLoaded then shows the banner.
        bannerView.LoadAd(CreateAdRequest());
    }

    public void LoadBannerEvents()
    {
        bannerView.OnAdLoaded += HandleAdLoaded;
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void LoadBanner()
    {
        if (PrefInfo.IsUsingAd() && bannerView == null)
        {
            RequestBanner();
        }
    }

    public bool ShowBanner()
    {
        if (PrefInfo.IsUsingAd() && bannerLoaded)
        {
            bannerView.Show();
            return true;
        }
        // Falls through to next when ads are off or the banner hasn't loaded yet; with no next the
        // result is false.
        return next != null && next.ShowBanner();
    }

    AdRequest CreateAdRequest()
    {
        // KidMode 0, the default when the pref is unset, gives a plain request; any other value
        // tags the request for child-directed treatment.
        if (PlayerPrefs.GetInt("KidMode", 0) == 0)
        {
            return new AdRequest.Builder().Build();
        }

        return new AdRequest.Builder().TagForChildDirectedTreatment(true).Build();
    }

    public void ShowRewardedAdmob()
    {
        // ShowRewardedVideo calls this only after checking that the video exists and has loaded.
        rewardBasedVideoAd.Show();
    }

    public void LoadRewardedVideo()
    {
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        if (!eventLoaded)
        {
            rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideoAd.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideoAd.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
            eventLoaded = true;
        }
        // A load is requested on every call, including calls where the handlers were already
        // attached.
        rewardBasedVideoAd.LoadAd(CreateAdRequest(), rewardID);
    }

    public void LoadInterstitial()
    {
        if (!PrefInfo.IsUsingAd())
        {
            return;
        }
        // Each call replaces the previous interstitial with a new one and attaches handlers to
        // that new instance.
        interstitial = new InterstitialAd(fullBannerID);
        LoadInterstitialEvents();
        interstitial.LoadAd(CreateAdRequest());
    }

    public bool ShowInterstitial()
    {
        if (PrefInfo.IsUsingAd() && IsInterstitialReady())
        {
            Debug.Log("SHOW INTER ADMOB");
            interstitial.Show();
            return true;
        }
        // Ads off or no loaded interstitial hands the show to next; with no next the result is
        // false.
        return next != null && next.ShowInterstitial();
    }

    public void LoadInterstitialEvents()
    {
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
    }

    public bool IsInterstitialReady()
    {
        // False before the first LoadInterstitial, and also when ads were off at load time, since
        // no interstitial is created then.
        return interstitial != null && interstitial.IsLoaded();
    }

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("BANNER LOADED ADMOB");
        bannerLoaded = true;
        // Shows the banner at once if ads are still on; otherwise the request falls to next.
        ShowBanner();
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("INTER LOADED ADMOB");
    }

    public void HandleInterstitialFailedToLoad(object sender, EventArgs args)
    {
        // A failed load hands loading to next; ShowInterstitial will then find this one not ready
        // and delegate the show as well.
        if (next != null)
        {
            next.LoadInterstitial();
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("REWARD LOADED ADMOB");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("REWARD FAIL TO LOAD ADMOB " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("REWARDED VIDEO ADMOB : OPEN");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("REWARDED VIDEO ADMOB : START");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // The next video starts loading as soon as this one is closed.
        LoadRewardedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        OnRewarded();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("REWARDED VIDEO ADMOB : LEFT");
    }

    public void ShowUnityAds()
    {
        // The placement checked and shown is "rewardedVideo"; when it isn't ready the request
        // moves to next, and with no next nothing is shown.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log("SHOW REWARD UNITY");
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleAdResult });
        }
        else if (next != null)
        {
            next.ShowRewardedVideo();
        }
    }

    void HandleAdResult(ShowResult result)
    {
        // Only a finished view rewards; skipped or failed results give nothing.
        if (result == ShowResult.Finished)
        {
            OnRewarded();
        }
    }

    public void OnRewarded()
    {
        Debug.Log("ON REWARDED ADMOB");
        masterAdsController.OnRewarded();
    }

    public void ShowRewardedVideo()
    {
        // Unity Ads stands in until a Google rewarded video has loaded.
        if (rewardBasedVideoAd != null && rewardBasedVideoAd.IsLoaded())
        {
            Debug.Log("SHOW REWARD ADMOB");
            ShowRewardedAdmob();
        }
        else
        {
            ShowUnityAds();
            // A Google load starts alongside the Unity Ads attempt so that a later request can use
            // it.
            LoadRewardedVideo();
        }
    }

    public void SetNext(IAdsController ctr)
    {
        next = ctr;
    }
}
