/*
 * Shows the premium purchase popup: Active logs the press, plays a sound, registers the panel with
 * BackButton, shows it and fills the price label. Closing fires the Animator "Close" trigger.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PremiumPanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField]
    private Text priceText;
    public void Clean()
    {
    }

    void Start()
    {
    }
    public void Deactive()
    {
        BackButton.Instance.Done();
        gameObject.active = false;
    }
    public void Active()
    {
        FireBaseManager.Instance.LogPressPremium();
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1.0f);
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
        Init();
    }
    public void Init()
    {
        // Uses price index 3 from MasterControl.
        priceText.text = MasterControl.Instance.GetPrice(3);
    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1.0f);
    }
    public void Close()
    {
        // Back only animates and plays the sound. Close additionally calls
        // BackButton.Instance.Back(false).
        Back();
        BackButton.Instance.Back(false);
    }
    public void OnBack()
    {
        Back();
    }
    public void GetPremium()
    {
        // The panel closes before the purchase starts, so the popup is already gone when the store
        // flow begins.
        Close();
        MasterControl.Instance.BuyPremium();
        MasterControl.Instance.CheckConnection();
    }
}
