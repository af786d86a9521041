/*
 * Settings popup that mirrors and flips stored preferences and forwards purchase, restore,
 * cloud-save and page requests to other managers. Sound, music and kid mode are stored in
 * PlayerPrefs as 1 or 0, and each toggle writes the new value and swaps a pair of on and off
 * objects to match. Active runs Init once the popup is shown, so icons, version and prices reflect
 * current values. The first instance to wake becomes the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
public class Settings : MonoBehaviour, OnBack
{
    [SerializeField]
    private GameObject muteObj;
    [SerializeField]
    private GameObject unmuteObj;
    [SerializeField]
    private GameObject muteMusicObj;
    [SerializeField]
    private GameObject unmuteMusicObj;
    [SerializeField]
    private GameObject kidModeOnObj;
    [SerializeField]
    private GameObject kidModeOffObj;
    [SerializeField]
    private GameObject kidModeButton;
    [SerializeField]
    private Text removeAdPRiceTExt;
    [SerializeField]
    private Text premiumPriceText;
    [SerializeField]
    private Text versionText;
    [SerializeField]
    private Text dateText;
    [SerializeField]
    private GameObject saveBtn;
    [SerializeField]
    private GameObject saveLine;
    [SerializeField]
    private GameObject kidModeLine;



    public static Settings Instance { get; set; }
    void Awake()
    {
        // A later instance leaves the existing one in place.
        if (Instance == null)
        {
            Instance = this;
        }
    }
    public void Deactive()
    {
        BackButton.Instance.Done();
        gameObject.SetActive(false);
    }

    public void Active()
    {
        FireBaseManager.Instance.LogPressSettings();
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        BackButton.Instance.SetUp(this);
        gameObject.SetActive(true);
        Init();
    }
    /// <summary>
    /// Sound and music count as on when never stored; the mute object is shown only when the stored
    /// value is 0.
    /// </summary>
    public void Init()
    {
        versionText.text = "Version " + Application.version;
        if (PlayerPrefs.GetInt("SoundOn", 1) == 1)
        {
            muteObj.SetActive(false);
            unmuteObj.SetActive(true);
        }
        else
        {
            muteObj.SetActive(true);
            unmuteObj.SetActive(false);
        }
        if (PlayerPrefs.GetInt("MusicOn", 1) == 1)
        {
            muteMusicObj.SetActive(false);
            unmuteMusicObj.SetActive(true);
        }
        else
        {
            muteMusicObj.SetActive(true);
            unmuteMusicObj.SetActive(false);
        }
        // If a price cannot be fetched, both texts keep their previous content.
        try
        {
            removeAdPRiceTExt.text = MasterControl.Instance.GetPrice(2);
            premiumPriceText.text = MasterControl.Instance.GetPrice(3);
        }
        catch
        {
        }

    }
    /// <summary>
    /// Hides the cloud-save button together with its separator line.
    /// </summary>
    public void HideCloudSavingButton()
    {
        saveBtn.SetActive(false);
        saveLine.SetActive(false);
    }
    /// <summary>
    /// The cloud login is started before the popup closes.
    /// </summary>
    public void Save()
    {
        CloudSavingController.Instance.LoginWithFB_CloudSave();
        Close();

    }
    /// <summary>
    /// A missing key reads as 0, so the first press turns kid mode on; each press flips the value
    /// and the matching on and off objects.
    /// </summary>
    public void KidMode()
    {
        if (PlayerPrefs.GetInt("KidMode", 0) == 0)
        {
            PlayerPrefs.SetInt("KidMode", 1);
            kidModeOffObj.SetActive(false);
            kidModeOnObj.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("KidMode", 0);
            kidModeOffObj.SetActive(true);
            kidModeOnObj.SetActive(false);

        }
    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }
    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        BackButton.Instance.Back(false);
    }
    public void OnBack()
    {
        Back();
    }
    /// <summary>
    /// Flips the static test flag, then reloads scene 0; a static field keeps its value across the
    /// scene load.
    /// </summary>
    public void Test()
    {
        if (Controller.TEST_MODE == false)
        {
            Controller.TEST_MODE = true;
        }
        else
        {
            Controller.TEST_MODE = false;
        }
        Application.LoadLevel(0);
    }
    public void ToStore()
    {
        MasterControl.Instance.ToFanpage();
    }
    public void Restore()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        MasterControl.Instance.CheckConnection();
        MasterControl.Instance.Restore();

        Close();

    }
    /// <summary>
    /// The popup closes before the purchase is started.
    /// </summary>
    public void RemoveAd()
    {
        MasterControl.Instance.CheckConnection();

        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Close();
        MasterControl.Instance.BuyNoAds();
    }
    public void LogPremium()
    {
        FireBaseManager.Instance.LogPressPremiumSettings();
    }
    /// <summary>
    /// Shows the unmute object when the toggle reports sound on, the mute object otherwise.
    /// </summary>
    public void Sound()
    {
        Debug.Log("SOUNND");
        if (SFXToggle())
        {
            muteObj.SetActive(false);
            unmuteObj.SetActive(true);
        }
        else
        {
            muteObj.SetActive(true);
            unmuteObj.SetActive(false);
        }
    }
    /// <summary>
    /// Returns the new state, true meaning sound is now on. Turning off stops playing effects
    /// first; turning on writes the preference before playing the confirmation sound.
    /// </summary>
    public bool SFXToggle()
    {
        if (PlayerPrefs.GetInt("SoundOn", 1) == 1)
        {
            SoundManager.Instance.StopSFX();
            PlayerPrefs.SetInt("SoundOn", 0);
            return false;
        }
        else
        {
            PlayerPrefs.SetInt("SoundOn", 1);
            SoundManager.Instance.PlaySFX(SFX.soundOn, 1f);
            return true;
        }
    }
    public void Music()
    {
        Debug.Log("Music");

        if (MusicToggle())
        {
            muteMusicObj.SetActive(false);
            unmuteMusicObj.SetActive(true);
        }
        else
        {
            muteMusicObj.SetActive(true);
            unmuteMusicObj.SetActive(false);
        }
    }
    /// <summary>
    /// Same pattern as SFXToggle for music, which is paused and continued through SoundManager.
    /// </summary>
    public bool MusicToggle()
    {
        if (PlayerPrefs.GetInt("MusicOn", 1) == 1)
        {
            SoundManager.Instance.PauseMusic();
            PlayerPrefs.SetInt("MusicOn", 0);
            return false;
        }
        else
        {
            SoundManager.Instance.ContinueMusic();
            PlayerPrefs.SetInt("MusicOn", 1);
            return true;
        }
    }
}
