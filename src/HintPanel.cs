/*
 * Pop-up that offers a hint or the option to get more hints. Active plays a sound, registers with
 * BackButton, and refreshes the video icon and price. Back and Close start the "Close" animation,
 * and Deactive releases BackButton and lets the game UI accept presses again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class HintPanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField]
    Image watchVideoIcon;
    [SerializeField]
    Text hintPriceText;
    public void Clean()
    {

    }
    void Start()
    {

    }
    public void Deactive()
    {
        BackButton.Instance.Done();
        GameController.Instance.ui.canPress = true;
        gameObject.active = false;
    }
    public void Active()
    {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen);
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
        Init();
    }
    public void Init()
    {
        // The watch-video icon appears only when no hints are stored, since HintManager then falls
        // back to a rewarded ad.
        if (PrefInfo.GetTotalHint() > 0)
        {
            watchVideoIcon.gameObject.active = false;
        }
        else
        {
            watchVideoIcon.gameObject.active = true;
        }

        hintPriceText.text = MasterControl.Instance.GetPrice(0);
    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose);
    }
    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        Back();
        BackButton.Instance.Back(false);
    }
    public void OnBack()
    {
        Back();
    }
    public void GetMoreHint()
    {
        MasterControl.Instance.CheckConnection();
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        Close();
        GameController.Instance.ui.GetMoreHint();
    }
    public void UseHint()
    {
        // With no stored hint and the ad cooldown still running, the tap does nothing and the
        // panel stays open.
        if(HintManager.Instance.canWatchAd || PrefInfo.GetTotalHint() > 0)
        {
            Close();
            GameController.Instance.ui.Hint();
        }
    }
}
