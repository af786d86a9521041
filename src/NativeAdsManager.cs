/*
 * Maps each Android ad link to its index at Start and hides every banner. SetUp looks up a key
 * among those links and, when found, configures and shows every banner, saves the key and marks
 * itself initialized.
 */
using System.Collections.Generic;
using UnityEngine;

public class NativeAdsManager : MonoBehaviour
{
    public static NativeAdsManager Instance;
    [SerializeField] private List<NativeAdBanner> banners;

    [SerializeField] private GameObject[] prefabAds;
    [SerializeField] private string[] adLinks_Android;
    [SerializeField] private string[] adLinks_Ios;
    private Dictionary<string, int> keyID = new Dictionary<string, int>();

    public bool isInit = false;
    // Start is called before the first frame update

    void Start()
    {
        Instance = this;
        for (int i = 0; i < adLinks_Android.Length; i++)
        {
            // Dictionary.Add throws on a duplicate link, which stops Start before the banners are
            // hidden.
            keyID.Add(adLinks_Android[i], i);
        }
        for (int i = 0; i < banners.Count; i++)
        {
            banners[i].Hide();
        }
    }

    public void HideAll()
    {
        for (int i = 0; i < banners.Count; i++)
        {
            banners[i].Hide();
        }
    }

    public void SetUp(string key)
    {
        int id;
        if (keyID.TryGetValue(key, out id))
        {
            for (int i = 0; i < banners.Count; i++)
            {
                // The id indexes prefabAds and adLinks_Android alike, so prefabAds needs as many
                // entries as the links; banners already set up ignore the new id.
                banners[i].SetUp(id, prefabAds[id], adLinks_Android[id]);
                banners[i].Show();
            }
            PlayerPrefs.SetString("LastNativeAd_Key", key);
            isInit = true;
        }
    }

    public void OnSelected(NativeAdBanner banner)
    {
        Application.OpenURL(banner.link);
    }
}
