/*
 * Popup that offers to skip the current level with a stored skip, an ad or a purchase. Init shows
 * the video icon only when no stored skips remain and fills in the price, and Deactive gives input
 * back to the game UI when the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkipPanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField]
    private Image watchVideoIcon;
    [SerializeField]
    private Text skipPriceText;

    public void Clean(){

    }
    void Start()
    {
    }

    public void Deactive()
    {
        BackButton.Instance.Done();
        // Returns input to the game UI once the panel is gone.
        GameController.Instance.ui.canPress = true;
        gameObject.SetActive(false);
    }

    public void Active()
    {
        BackButton.Instance.SetUp(this);
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        gameObject.SetActive(true);
        Init();
    }
    public void Init()
    {
        if (PrefInfo.GetTotalSkip() > 0)
        {
            watchVideoIcon.gameObject.SetActive(false);
        }
        else
        {
            watchVideoIcon.gameObject.SetActive(true);
        }
        skipPriceText.text = MasterControl.Instance.GetPrice(1);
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
    public void GetMoreSkip(){
        MasterControl.Instance.CheckConnection();

        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Close();
        GameController.Instance.ui.GetMoreSkip();
    }
    public void UseSkip()
    {
        // Skipping needs an available ad or at least one stored skip; otherwise the press does
        // nothing.
        if (HintManager.Instance.canWatchAd || PrefInfo.GetTotalSkip() > 0)
        {
            Close();
            GameController.Instance.ui.Skip();
        }
    }

}
