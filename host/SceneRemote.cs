/*
 * Gives the native ads manager an inactive prefab holder with one titled in-house ad per link,
 * plus the same link list for both platforms and one banner on the menu. Gives the sale manager
 * two inactive sale badges, one on the menu and one on the premium panel. Each badge gets a sale
 * text, and the premium panel also gets its price fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-house banners with their apps, and the premium sale badges, that remote config drives.
/// </summary>
public static partial class Scenes
{
    public static readonly string[] InHouseLinks =
    {
        "https://play.google.com/store/apps/details?id=com.example.inhouse.one",
        "https://play.google.com/store/apps/details?id=com.example.inhouse.two"
    };

    static void BuildRemoteParts(Transform managers, Transform canvas, MenuController menu)
    {
        NativeAdsManager ads = managers.Find("NativeAdsManager").GetComponent<NativeAdsManager>();
        Transform prefabs = Obj("Prefabs", ads.transform, false).transform;
        // The prefab array is sized from the link list, so there is always one prefab per link.
        GameObject[] prefabAds = new GameObject[InHouseLinks.Length];
        for (int i = 0; i < prefabAds.Length; i++)
        {
            prefabAds[i] = Obj("InHouseAd " + (i + 1), prefabs);
            Make<Text>("Title", prefabAds[i].transform).text = "In-house app " + (i + 1);
        }
        Set(ads, "prefabAds", prefabAds);
        Set(ads, "adLinks_Android", InHouseLinks);
        Set(ads, "adLinks_Ios", InHouseLinks);
        Set(ads, "banners", new List<NativeAdBanner> { Make<NativeAdBanner>("NativeAdBanner", menu.transform) });

        SaleManagement sale = managers.Find("SaleManagement").GetComponent<SaleManagement>();
        Transform premium = canvas.Find("PremiumPanel");
        GameObject[] badges = { Obj("SaleBadge", menu.transform, false), Obj("SaleBadge", premium, false) };
        Set(sale, "salePremiumObjs", badges);
        // The texts are indexed like the badges: text 0 sits in the menu badge and text 1 in the
        // premium panel's badge.
        Set(sale, "salePremiumTexts", new[] { Make<Text>("SaleText", badges[0].transform), Make<Text>("SaleText", badges[1].transform) });
        Set(sale, "premiumPriceText", Make<Text>("PremiumPrice", premium));
        Set(sale, "premiumOriginalPriceText", Make<Text>("PremiumOriginalPrice", premium));
        Set(sale, "premiumPriceObj", Obj("PremiumPriceObj", premium, false));
    }
}
