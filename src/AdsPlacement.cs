/*
 * Shows or hides its GameObject by whether ads are in use, on Start and on each Clean, and logs
 * premium-banner presses.
 */
using UnityEngine;

public class AdsPlacement : MonoBehaviour, ICleanable
{
    public void Clean()
    {
        if (PrefInfo.IsUsingAd())
        {
            this.gameObject.active = true;
        }
        else
        {
            this.gameObject.active = false;
        }
    }

    public void LogPress() { FireBaseManager.Instance.LogPressPremiumBanner(); }

    void Start()
    {
        Clean();  
    }

}
