/*
 * Update prompt panel tied to the back-button stack. Active registers it with BackButton and shows
 * it, and TryNow opens the store before closing. Later just closes, and the back key fires the
 * Close animator trigger. Deactive hides the object and reports Done to BackButton.
 */
using UnityEngine;

public class upgradePanel : MonoBehaviour, OnBack
{
    bool canPress = true;
    bool press = false;
    private int versionCode;

    public void Clean()
    {
        canPress = true;
        this.press = false;
    }

    public void TryNow()
    {
        MasterControl.Instance.ToStore();
        this.Close();
    }

    public void Later()
    {
        this.Close();
    }

    void Start()
    {
    }

    public bool IsActive()
    {
        return gameObject.active;
    }

    public void Deactive()
    {
        BackButton.Instance.Done();

        gameObject.active = false;
    }

    public void SetUp(int versionCode)
    {
        this.versionCode = versionCode;
    }

    public void Active()
    {
        BackButton.Instance.SetUp(this);

        gameObject.active = true;
    }

    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1.0f);

        Back();
        // Close plays a click, fires the close trigger and then passes false to BackButton.Back,
        // while OnBack only fires the trigger.
        BackButton.Instance.Back(false);
    }

    public void OnBack()
    {
        Back();
    }
}
