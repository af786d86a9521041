using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Ad controller in a chain of IAdsController; most of its entry points do nothing and its Show
/// methods report false.
/// </summary>
public class AdsManager : MonoBehaviour, IAdsController
{
    public MasterAdsController masterAdsController;
    /// <summary>
    /// Next controller in the chain, assigned through SetNext.
    /// </summary>
    public IAdsController next;

    BannerView bannerView;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideoAd;

    public string bannerID = "";
    public string fullBannerID = "";
    public string rewardID = "";
    public string unityID;

    int countInitBanner;
    /// <summary>
    /// Starts at 2 while countInitBanner starts at 0.
    /// </summary>
    int countInitFullBanner = 2;
    bool eventLoaded;
    int count;

    public void Init(MasterAdsController ctr)
    {
        Debug.Log("INIT AD");
        masterAdsController = ctr;
    }

    public void RequestBanner()
    {
    }

    public void LoadBannerEvents()
    {
    }

    public void HideBanner()
    {
        // Without a created banner there is nothing to hide.
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void LoadBanner()
    {
    }

    public bool ShowBanner()
    {
        // Reports that no banner was shown.
        return false;
    }

    AdRequest CreateAdRequest()
    {
        // A KidMode preference other than 0 marks requests as child-directed.
        if (PlayerPrefs.GetInt("KidMode", 0) == 0)
        {
            return new AdRequest.Builder().Build();
        }

        return new AdRequest.Builder().TagForChildDirectedTreatment(true).Build();
    }

    public void ShowRewardedAdmob()
    {
    }

    public void LoadRewardedVideo()
    {
    }

    public void LoadInterstitial()
    {
    }

    public bool ShowInterstitial()
    {
        // Reports that no interstitial was shown.
        return false;
    }

    public void LoadInterstitialEvents()
    {
    }

    public bool IsInterstitialReady()
    {
        // Always reports that no interstitial is ready.
        return false;
    }

    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialFailedToLoad(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    public void ShowUnityAds()
    {
    }

    void HandleAdResult(ShowResult result)
    {
    }

    public void OnRewarded()
    {
    }

    public void ShowRewardedVideo()
    {
    }

    public void SetNext(IAdsController ctr)
    {
        next = ctr;
    }
}
