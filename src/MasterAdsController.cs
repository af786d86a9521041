/*
 * Init links the two serialized controllers into a chain in order. It loads interstitials and
 * banners only while ads are enabled, but always loads the rewarded video. ShowRewardedVideo
 * records which reward the video is for, so that OnRewarded can later grant the right one.
 */
using UnityEngine;

/// <summary>
/// Head of the ad chain: requests go to the first controller, which hands on what it cannot do.
/// </summary>
public class MasterAdsController : MonoBehaviour
{
    public static MasterAdsController Instance;
    [SerializeField] private IronSourceAdManager ironSourceAdManager;
    [SerializeField] private AdsManager adsManager;
    private IAdsController[] controllers;
    private RewardType reward;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        // Array order sets priority: the first controller receives every request, and the last one
        // gets null as its next.
        controllers = new IAdsController[] { ironSourceAdManager, adsManager };
        for (int i = 0; i < controllers.Length; i++)
        {
            controllers[i].Init(this);
            controllers[i].SetNext(i + 1 < controllers.Length ? controllers[i + 1] : null);
        }
        if (PrefInfo.IsUsingAd())
        {
            controllers[0].LoadInterstitial();
            controllers[0].LoadBanner();
        }
        controllers[0].LoadRewardedVideo();
    }

    public bool ShowInterstitial()
    {
        return controllers[0].ShowInterstitial();
    }

    public void ShowRewardedVideo(RewardType type)
    {
        reward = type;
        controllers[0].ShowRewardedVideo();
    }

    public void OnRewarded()
    {
        if (reward == RewardType.Hint)
        {
            HintManager.Instance.OnHint(true);
        }
        else if (reward == RewardType.Skip)
        {
            HintManager.Instance.OnSkip();
        }
        else
        {
            // Any reward other than Hint or Skip goes to the result panel's watch-ad handler.
            GameController.Instance.ui.result.OnWatchAd();
        }
    }

    public void HideBanner()
    {
        foreach (IAdsController controller in controllers)
        {
            controller.HideBanner();
        }
    }
}
