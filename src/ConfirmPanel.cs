/*
 * Popup announcing that a hardest-mode chapter is unlocked. TryNow closes it, closes the running
 * game if active and switches the menu to hardest mode at the top; Later only closes. It registers
 * with BackButton on Active and calls Done on Deactive, and Clean resets its press flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPanel : MonoBehaviour,OnBack,ICleanable
{
    [SerializeField]
    private Text text;

    private bool canPress = true;
   
    private bool press = false;

    public void Clean()
    {
        canPress = true;
        press = false;
    }

    public void TryNow()
    {
        Close();
        if (GameController.Instance.gameObject.active) GameController.Instance.Close();
        MenuController.Instance.HardestMode();
        MenuController.Instance.BackToTop();
    }

    public void Later()
    {
        Close();
    }


    void Start()
    {

    }

    public bool IsActive()
    {
        return this.gameObject.active;
    }

    public void Deactive()
    {
        BackButton.Instance.Done();
        this.gameObject.active = false;

    }

    public void Active()
    {
        BackButton.Instance.SetUp(this);

        this.gameObject.active = true;
      
    }

    public void SetUp(int phase)
    {
        // phase is zero-based, so phase 0 displays "chapter 1".
        text.text = "<color=#F94141>Hardest Mode\n<size=16>chapter " + (phase + 1) + "</size></color>\n<size=13>has been unlocked</size>";
    }

    public void Back()
    {
        this.GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);

        Back();
        // Pops the BackButton stack without the key flag, so OnBack is not invoked again.
        BackButton.Instance.Back();
    }

    public void OnBack()
    {
        Back();
    }
}
