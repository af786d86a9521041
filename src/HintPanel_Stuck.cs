/*
 * Pop-up offering a hint or a skip, each with an option to get more, and a watch-video icon and
 * price for each action. Init shows each icon only when that stock is empty and reads prices 0 and
 * 1 from MasterControl. Each action button closes the panel, tells GameController to stop waiting
 * on this panel and forwards to the matching game UI action. Deactive releases BackButton.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class HintPanel_Stuck : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField]
    Image watchVideoIcon_Hint;
    [SerializeField]
    Image watchVideoIcon_Skip;
    [SerializeField]
    Text hintPriceText;
    [SerializeField]
    Text skipPriceText;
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
    /// <summary>
    /// Two sounds play on open: a click first, then the pop-up sound after Init.
    /// </summary>
    public void Active()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
        Init();
        SoundManager.Instance.PlaySFX(SFX.popUpOpen);

    }
    public void Init()
    {
        if (PrefInfo.GetTotalSkip() > 0)
        {
            watchVideoIcon_Skip.gameObject.active = false;
        }
        else
        {
            watchVideoIcon_Skip.gameObject.active = true;
        }
        if (PrefInfo.GetTotalHint() > 0)
        {
            watchVideoIcon_Hint.gameObject.active = false;
        }
        else
        {
            watchVideoIcon_Hint.gameObject.active = true;
        }

        hintPriceText.text = MasterControl.Instance.GetPrice(0);
        skipPriceText.text = MasterControl.Instance.GetPrice(1);
    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose);
    }
    /// <summary>
    /// The button path starts the animation and also reports to BackButton, while OnBack only
    /// starts the animation.
    /// </summary>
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
    public void ShowHint()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        Close();
        // Unlike HintPanel.UseHint, this forwards without checking the stock or whether an ad is
        // available.
        GameController.Instance.StopWaitingForStuckHintPanel();
        GameController.Instance.ui.Hint();
    }
    public void GetMoreHint()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        Close();
        MasterControl.Instance.CheckConnection();
        GameController.Instance.ui.GetMoreHint();
        GameController.Instance.StopWaitingForStuckHintPanel();
    }
    public void Skip()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        Close();
        GameController.Instance.StopWaitingForStuckHintPanel();
        GameController.Instance.ui.Skip();
    }
    public void GetMoreSkip()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        MasterControl.Instance.CheckConnection();
        Close();
        GameController.Instance.ui.GetMoreSkip();
        GameController.Instance.StopWaitingForStuckHintPanel();
    }
}
