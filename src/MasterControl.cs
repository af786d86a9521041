/*
 * Start initializes purchasing, ads and the remaining managers in a fixed order, using the
 * Instance fields those managers set in their own Awake. The class runs connection and time checks
 * against one configured address and spaces interstitials by a minimum delay. It forwards
 * purchases to Purchaser, applies their results, and caches store prices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MasterControl : MonoBehaviour
{
    public static MasterControl Instance;
    [SerializeField] private string connectionCheckUrl = "";
    private float lastInterstitialTime;
    private List<string> prices;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Purchaser.Instance.masterControl = this;
        Purchaser.Instance.Init();
        MasterAdsController.Instance.Init();
        FireBaseManager.Instance.Init();
        LeaderBoardManager.Instance.Init();
    }

    public IEnumerator checkInternetConnection(Action<bool> action)
    {
        UnityWebRequest request = UnityWebRequest.Get(connectionCheckUrl);
        yield return request.SendWebRequest();
        // Only a network-level failure counts as offline, so an HTTP error status still reports
        // connected.
        action(!request.isNetworkError);
    }

    /// <summary>
    /// The server's time from the Date header of the connection check, else the device clock.
    /// </summary>
    public IEnumerator GetRealTime(Action<DateTime> action)
    {
        UnityWebRequest request = UnityWebRequest.Get(connectionCheckUrl);
        yield return request.SendWebRequest();
        DateTime time;
        string date = request.isNetworkError ? null : request.GetResponseHeader("Date");
        // A failed request leaves date null, which TryParse rejects. An unparsable header also
        // falls back to the device clock.
        action(DateTime.TryParse(date, out time) ? time : GetTime());
    }

    public DateTime GetTime()
    {
        return DateTime.Now;
    }

    public bool ShowInterstitialAd()
    {
        // Blocked while ads are off or until GetShowAdDelay seconds have passed since the last
        // shown interstitial. With a delay of 30 and the last ad at 100 s, the next can show at
        // 130 s. The timer starts at 0, so the first ad waits from startup.
        if (!PrefInfo.IsUsingAd() || Time.realtimeSinceStartup - lastInterstitialTime < PrefInfo.GetShowAdDelay())
        {
            return false;
        }
        if (MasterAdsController.Instance.ShowInterstitial())
        {
            // The timer restarts only when an ad actually showed, so a failed attempt does not
            // delay the next one.
            lastInterstitialTime = Time.realtimeSinceStartup;
            return true;
        }
        return false;
    }

    public void ShowRewardedAd(RewardType type)
    {
        MasterAdsController.Instance.ShowRewardedVideo(type);
    }

    public void ToStore()
    {
        // iPhone builds use the fixed iOS link, and every other platform asks
        // Controller.GetStoreLink.
        Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? Controller.storeLink_IOS : Controller.GetStoreLink());
    }

    public void ToFanpage()
    {
        FireBaseManager.Instance.LogToFanpage();
        Application.OpenURL(Controller.fanpageLink);
    }

    public void BuyHint()
    {
        Purchaser.Instance.BuyHints();
    }

    public void BuySkip()
    {
        Purchaser.Instance.BuySkip();
    }

    public void BuyNoAds()
    {
        Purchaser.Instance.BuyRemoveAds();
    }

    public void BuyPremium()
    {
        Purchaser.Instance.BuyPremium();
    }

    public void Restore()
    {
        Purchaser.Instance.RestorePurchases();
    }

    public void OnPurchased(string productId)
    {
        if (productId == Purchaser.PRODUCT_15_HINT)
        {
            HintManager.Instance.GetMoreHint(15);
        }
        else if (productId == Purchaser.PRODUCT_10_SKIP)
        {
            HintManager.Instance.GetMoreSkip(10);
        }
        else
        {
            // Any product id other than the hint and skip packs lands here. Ads are switched off,
            // banners and native ads are hidden, and every ad placement is cleaned, inactive ones
            // included.
            PrefInfo.SetAd(false);
            MasterAdsController.Instance.HideBanner();
            NativeAdsManager.Instance.HideAll();
            foreach (AdsPlacement placement in FindObjectsOfType<AdsPlacement>(true))
            {
                placement.Clean();
            }
            MenuController.Instance.Clean();
        }
    }

    /// <summary>
    /// Purchaser only lists prices once the store is ready; until then this gives "".
    /// </summary>
    public string GetPrice(int id)
    {
        try
        {
            if (prices == null)
            {
                // The list is fetched on first use and then cached. If fetching fails, prices
                // stays null and the next call tries again, and an out-of-range id also ends in
                // the catch.
                prices = Purchaser.Instance.GetPrices();
            }
            return prices[id];
        }
        catch
        {
            return "";
        }
    }

    public decimal GetItemPrice(int id)
    {
        return Purchaser.Instance.GetPrice(id);
    }

    public void CheckConnection()
    {
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (!isConnected)
            {
                // When offline, the shared message panel shows the connection message. Nothing
                // happens when connected.
                Controller.Instance.messagePanel.Connection();
                Controller.Instance.messagePanel.Active();
            }
        }));
    }

    public void ShowLeaderBoard()
    {
        LeaderBoardManager.Instance.ShowLeaderBoardsUI();
    }
}
