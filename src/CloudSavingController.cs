/*
 * Routes cloud-save requests to FirebaseDatabaseController and runs a Facebook login that opens
 * the cloud saving panel with the user's id and name. The login path runs LoginWithFB_CloudSave,
 * then AuthCallback, then APICallback with the "/me" result; no connection or an incomplete
 * profile shows the connection message instead.
 */
using UnityEngine;

public class CloudSavingController : MonoBehaviour
{
    public static CloudSavingController Instance;

    void Start()
    {
        Instance = this;
    }

    public void SaveToCloud(string id, string userName)
    {
        FirebaseDatabaseController.Instance.PushCurrentSave(id, userName);
    }

    public void RetrieveFromCloud(string id, string userName)
    {
        FirebaseDatabaseController.Instance.RetrieveData(id, userName);
    }

    /// <summary>
    /// Graph "/me" callback; without "id" and "name" in the result it shows the connection message.
    /// </summary>
    void APICallback(Facebook.Unity.IGraphResult response)
    {
        if (response.ResultDictionary == null || !response.ResultDictionary.ContainsKey("id") || !response.ResultDictionary.ContainsKey("name"))
        {
            Controller.Instance.messagePanel.Connection();
            Controller.Instance.messagePanel.Active();
            return;
        }
        Controller.Instance.cloudSavingPanel.SetUp(response.ResultDictionary["id"].ToString(), response.ResultDictionary["name"].ToString());

    }

    void AuthCallback(Facebook.Unity.ILoginResult result)
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            Facebook.Unity.FB.API("/me", Facebook.Unity.HttpMethod.GET, APICallback);
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    public void LoginWithFB_CloudSave()
    {

        // The connectivity check runs as a coroutine on this object, and login starts only if it
        // reports a connection.
        StartCoroutine(MasterControl.Instance.checkInternetConnection((isConnected) =>
                {
                    if (isConnected)
                    {
                        FacebookManager.Instance.Login(AuthCallback);
                    }
                    else
                    {
                        Controller.Instance.messagePanel.Connection();
                        Controller.Instance.messagePanel.Active();
                    }
                }));

    }


}
