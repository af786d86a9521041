// Stand-in for the IronSource ad SDK (IronSource.Agent, IronSourceEvents and their types): loads succeed, unless
// the GAME_IRONSOURCE_NO_FILL setting is set, under which nothing loads and no rewarded video is available.
using System;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public string appKey;
    public bool paused;
    public bool bannerLoaded;
    public bool bannerShown;
    public bool interstitialReady;
    public int interstitialsShown;
    public int rewardedVideosShown;

    public void init(string appKey)
    {
        this.appKey = appKey;
    }

    /// <summary>
    /// Does nothing; the SDK turns on adapter debug logging.
    /// </summary>
    public void setAdaptersDebug(bool enabled)
    {
    }

    /// <summary>
    /// Does nothing, where the SDK logs an integration check.
    /// </summary>
    public void validateIntegration()
    {
    }

    public void onApplicationPause(bool isPaused)
    {
        paused = isPaused;
    }

    static bool NoFill => !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_IRONSOURCE_NO_FILL"));

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (NoFill)
        {
            IronSourceEvents.onBannerAdLoadFailedEvent?.Invoke(new IronSourceError(509, "No fill"));
            return;
        }
        bannerLoaded = true;
        IronSourceEvents.onBannerAdLoadedEvent?.Invoke();
    }

    public void displayBanner()
    {
        bannerShown = bannerLoaded;
    }

    public void hideBanner()
    {
        bannerShown = false;
    }

    public void loadInterstitial()
    {
        if (NoFill)
        {
            IronSourceEvents.onInterstitialAdLoadFailedEvent?.Invoke(new IronSourceError(509, "No fill"));
            return;
        }
        interstitialReady = true;
        IronSourceEvents.onInterstitialAdReadyEvent?.Invoke();
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            IronSourceEvents.onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError(509, "No ads to show"));
            return;
        }
        interstitialReady = false;
        interstitialsShown++;
        IronSourceEvents.onInterstitialAdShowSucceededEvent?.Invoke();
    }

    public bool isRewardedVideoAvailable()
    {
        // Depends only on GAME_IRONSOURCE_NO_FILL. onRewardedVideoAvailabilityChangedEvent is
        // never raised here, where the SDK raises it as videos load or are used.
        return !NoFill;
    }

    public void showRewardedVideo()
    {
        // Raises opened, started, ended, rewarded and closed within this call even when no video
        // is available, where the SDK reports a show failure and rewards only a completed view.
        rewardedVideosShown++;
        IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdStartedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdEndedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
    }
}

public static class IronSourceEvents
{
    public static Action onBannerAdLoadedEvent;
    public static Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static Action onInterstitialAdReadyEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static Action onInterstitialAdShowSucceededEvent;
    public static Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static Action onRewardedVideoAdOpenedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action onRewardedVideoAdStartedEvent;
    public static Action onRewardedVideoAdEndedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int getCode()
    {
        return code;
    }

    public string getDescription()
    {
        return description;
    }
}

public class IronSourcePlacement
{
    public readonly string placementName;
    public readonly string rewardName;
    public readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize(320, 50);

    public readonly int width;
    public readonly int height;

    private IronSourceBannerSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}

public enum IronSourceBannerPosition
{
    TOP,
    BOTTOM
}
