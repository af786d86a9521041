using UnityEngine;

/// <summary>
/// One link in a chain of ad providers. Anything this SDK cannot load or show is handed to next.
/// </summary>
public class IronSourceAdManager : MonoBehaviour, IAdsController
{
    [SerializeField]
    private string apiKey = "";
    public MasterAdsController masterAdsController;
    public IAdsController next;

    private int retryLoadBannerCount = 3;
    /// <summary>
    /// Run this only once, because each call subscribes the event handlers again. Rewarded events
    /// are subscribed even when ads are off, so rewards still reach the master controller.
    /// </summary>
    public void Init(MasterAdsController ctr)
    {
        this.masterAdsController = ctr;
        Debug.Log("INIT IS ADS CONTROLLER");
        if (PrefInfo.IsUsingAd())
        {
            LoadBannerEvents();
            LoadInterstitialEvents();
        }
        LoadRewardEvents();
    }

    void OnDestroy()
    {
        // The SDK's events outlive this scene: a reloaded scene's manager takes them over.
        IronSourceEvents.onBannerAdLoadedEvent -= BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent -= BannerAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
    }

    private void OnApplicationPause(bool isPaused)
    {
        // Forwards app pause and resume to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }
    public void LoadBanner()
    {
        Debug.Log("LOAD BANNER IS ");
        if (!PrefInfo.IsUsingAd())
        {
            return;
        }
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    public void HideBanner()
    {
        Debug.Log("HIDE BANNER IS ");
        IronSource.Agent.hideBanner();
    }

    public bool ShowBanner()
    {
        if (PrefInfo.IsUsingAd())
        {
            Debug.Log("SHOW BANNER IS ");
            IronSource.Agent.displayBanner();
            return true;
        }
        return false;
    }

    void LoadBannerEvents()
    {
        Debug.Log("BANNER EVNT IS 1");
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        Debug.Log("BANNER EVNT IS 2");
    }
    
    void BannerAdLoadedEvent()
    {
        Debug.Log("BANNER LOADED IS");
        // The banner is shown as soon as it loads.
        ShowBanner();
        retryLoadBannerCount = 3;
    }

    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        Debug.Log("BANNER FAIL TO LOAD IS " + error.getDescription() + " " + error.getCode());
        // Invoke finds the method by its name string, so renaming LoadBanner silently stops the
        // retry. Each failure schedules another load 2 seconds later.
        Invoke("LoadBanner", 2);
        if (next != null)
        {
            // The next provider is also asked to load, so both may end up with a banner.
            next.LoadBanner();
        }
    }

    public void LoadInterstitial()
    {
        Debug.Log("LOAD INTER IS");
        if (!PrefInfo.IsUsingAd())
        {
            return;
        }
        IronSource.Agent.loadInterstitial();
    }
    public bool ShowInterstitial()
    {
        if (!PrefInfo.IsUsingAd())
        {
            return false;
        }
        if (IsInterstitialReady())
        {
            Debug.Log("SHOW INTER IS");
            IronSource.Agent.showInterstitial();
            // Starts loading the following interstitial 2 seconds after showing this one. Invoke
            // depends on the method name.
            Invoke("LoadInterstitial", 2f);
            return true;
        }
        else
        {
            // Begins loading now, then falls back to the next provider and returns that provider's
            // result.
            Invoke("LoadInterstitial", 0);
            if (next != null)
            {
                return next.ShowInterstitial();
            }
        }
        return false;
    }

    public void LoadInterstitialEvents()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
    }

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        if (next != null)
        {
            // Lets the next provider prepare, so ShowInterstitial can fall through to it.
            next.LoadInterstitial();
        }
    }
    void InterstitialAdShowSucceededEvent()
    {
        Debug.Log("SHOW SUCEEDED INTER IS");
    }
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log("SHOW FAIL INTER IS");
    }

    void InterstitialAdReadyEvent()
    {
    }

    public void LoadRewardedVideo()
    {
    }

    public void ShowRewardedVideo()
    {
        // There is no ad-setting check here; rewarded videos are shown even when ads are off.
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            Debug.Log("SHOW REWARD IS");
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            if(next != null)
            {
                next.ShowRewardedVideo();
            }
        }
    }

    public void OnRewarded()
    {
        Debug.Log("ON REWARDed IS ");
        masterAdsController.OnRewarded();
    }
    void LoadRewardEvents()
    {
        Debug.Log("LOAD REWARD EVENTS");
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }

    //Invoked when the RewardedVideo ad view has opened.
    //Your Activity will lose focus. Please avoid performing heavy 
    //tasks till the video is closed.
    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("REWARDED VIDEO IS : OPEN");
    }

    //Invoked when the RewardedVideo ad view is about to be closed.
    //Your activity will now regain its focus.
    void RewardedVideoAdClosedEvent()
    {
    }

    //Invoked when there is a change in the ad availability status.
    //@param - available - value will change to true when rewarded videos are available. 
    //You can then show the video by calling showRewardedVideo().
    //Value will change to false when no videos are available.
    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        Debug.Log("REWARD AVAIL:" + available);
    }

    //  The Rewarded Video ad view has started playing
    void RewardedVideoAdStartedEvent()
    {
    }

    //The Rewarded Video ad view has finished playing
    void RewardedVideoAdEndedEvent()
    {
    }

    //Invoked when the user completed the video and should be rewarded. 
    //If using server-to-server callbacks you may ignore this events and wait for the callback from the  ironSource server.
    //@param - placement - placement object which contains the reward data
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        // The reward is granted only on this event, not when the ad is opened or closed.
        OnRewarded();
    }

    //Invoked when RewardedVideo call to show a rewarded video has failed
    //IronSourceError contains the reason for the failure.
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log("SHOW FAIL REWARD IS");
        if (next != null)
        {
            // When showing fails, the same request is passed down the chain.
            next.ShowRewardedVideo();
        }
    }

    public void SetNext(IAdsController ctr)
    {
        // next may stay null, and then fallbacks simply do nothing.
        this.next = ctr;
    }

    public bool IsInterstitialReady()
    {
        return IronSource.Agent.isInterstitialReady();
    }
}
