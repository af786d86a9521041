/// <summary>
/// One link of the ad chain: Init receives the master, and SetNext receives the following link, or
/// null for the last.
/// </summary>
public interface IAdsController
{
    void Init(MasterAdsController ctr);
    void LoadBanner();
    bool ShowBanner();
    void HideBanner();
    void LoadInterstitial();
    bool ShowInterstitial();
    bool IsInterstitialReady();
    void LoadRewardedVideo();
    void ShowRewardedVideo();
    void OnRewarded();
    void SetNext(IAdsController ctr);
}
