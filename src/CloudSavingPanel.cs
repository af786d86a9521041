/*
 * Popup that offers saving to or retrieving from the cloud for the id and user name passed to
 * SetUp. Opening registers it with BackButton; Back plays the close animation, and Deactive calls
 * BackButton.Done to re-enable the Escape key.
 */
using LitJson;
using UnityEngine;

public class CloudSavingPanel : MonoBehaviour, OnBack
{
    private string currentId;
    private string currentUserName;



    void Start()
    {

    }

    public void SetUp(string id, string userName)
    {
        currentId = id;
        currentUserName = userName;
        Active();
    }

    public void Deactive()
    {
        BackButton.Instance.Done();

        this.gameObject.active = false;

    }

    public void Active()
    {
        BackButton.Instance.SetUp(this);

        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        this.gameObject.active = true;


    }

    public void Back()
    {
        this.GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }

    public void OnBack()
    {
        Back();
    }

    /// <summary>
    /// Calls BackButton.Back without the key flag, so the stack entry is popped without invoking
    /// OnBack a second time.
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);

        Back();
        BackButton.Instance.Back();
    }

    public void RetrieveData()
    {
        // Uses the id and name stored by the last SetUp.
        CloudSavingController.Instance.RetrieveFromCloud(currentId, currentUserName);
        Debug.Log("OK RETRIEVING! ");
    }

    public void SaveData()
    {

        CloudSavingController.Instance.SaveToCloud(currentId, currentUserName);
        Debug.Log("OK SAVING ");
    }

    
}
