/*
 * When Show is called, decides whether to offer one Facebook prompt (share, invite or fan page),
 * forwards the player's choice to FacebookManager or MasterControl, and grants hints once OnAction
 * reports success. Show gates on a service flag, a minimum level and a frequency counter, then
 * picks randomly among prompts not yet rewarded. For the fan page, success is inferred when the
 * app regains focus at least three seconds after leaving.
 */
using UnityEngine;

public class FacebookPanel : MonoBehaviour
{
    public static FacebookPanel Instance;

    /// <summary>
    /// The selected prompt; its int value indexes panels, so the enum order must match the panels
    /// array.
    /// </summary>
    public FacebookPanelType type = FacebookPanelType.None;

    [SerializeField] GameObject[] panels;
    /// <summary>
    /// Counts Show calls that pass the service and level checks; being serialized, it starts from
    /// the inspector value.
    /// </summary>
    [SerializeField] int attemp;

    System.DateTime openTime;
    bool isGoingToPage = false;

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    public void Show()
    {
        isGoingToPage = false;
        // Each call first hides the panel and all sub-panels, so any early return leaves nothing
        // shown.
        Deactive();

        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(false);
        }

        if (!PrefInfo.GetFacebookService())
        {
            return;
        }

        

        int fServiceLevel = PrefInfo.GetFacebookServiceLevel();
        if (GameController.Instance.selectedLevelData.level < fServiceLevel)
        {
            return;
        }

        // With a frequency of 3, the third qualifying call shows a prompt and resets the counter
        // to zero.
        attemp++;

        int fFrequence = PrefInfo.GetFacebookServiceFrequent();
        if (attemp < fFrequence)
        {
            return;
        }
        attemp = 0;
        var panelList = new System.Collections.Generic.List<FacebookPanelType>();

        // A prompt is offered only while its PlayerPrefs flag is 0; OnAction sets it to 1, so each
        // reward is given once.
        if (PlayerPrefs.GetInt("ShareGame") == 0)
        {
            panelList.Add(FacebookPanelType.Share);
        }

        if (PlayerPrefs.GetInt("InviteGame") == 0)
        {
            panelList.Add(FacebookPanelType.Invite);
        }

        if (PlayerPrefs.GetInt("LikeFanPage") == 0)
        {
            panelList.Add(FacebookPanelType.Fanpage);
        }

        if (panelList.Count == 0)
        {
            return;
        }

        // The integer overload excludes the upper bound, so each remaining prompt can be picked.
        type = panelList[Random.RandomRange(0, panelList.Count)];


        Active();
        panels[(int)type].SetActive(true);
    }

    public void Reselect()
    {
        // Reselect retries share or invite without logging an event; the fan page has no retry
        // here.
        switch (type)
        {
            case FacebookPanelType.Share:
                Share();
                break;

            case FacebookPanelType.Invite:
                Invite();
                break;
        }
    }

    public void Select()
    {
        switch (type)
        {
            case FacebookPanelType.Share:
                FireBaseManager.Instance.LogEvent(CustomEvent.Share, "");
                FacebookManager.Instance.ShareLink();
                break;

            case FacebookPanelType.Invite:
                FireBaseManager.Instance.LogEvent(CustomEvent.AppInvite, "");
				FacebookManager.Instance.FacebookGameRequest();
                break;

            case FacebookPanelType.Fanpage:
                FireBaseManager.Instance.LogEvent(CustomEvent.ToFanPage, "");
                OpenFanpage();
                break;
        }
    }

    public void OnAction()
    {
        Debug.Log("ON FACEBOOK ACTION: " + type.ToString());

        switch (type)
        {
            case FacebookPanelType.Share:
                PlayerPrefs.SetInt("ShareGame", 1);
                HintManager.Instance.GetMoreHint(1);
                Controller.Instance.messagePanel.SetUp("THANK YOU", "YOUR FREE HINT HAS BEEN ADDED", "...");
                Controller.Instance.messagePanel.Active();
                FireBaseManager.Instance.LogEvent(CustomEvent.ShareSuccess, "");
                break;

            case FacebookPanelType.Invite:
                PlayerPrefs.SetInt("InviteGame", 1);
                HintManager.Instance.GetMoreHint(2);
                Controller.Instance.messagePanel.SetUp("THANK YOU", "YOUR FREE HINTs HAVE BEEN ADDED", "...");
                Controller.Instance.messagePanel.Active();
                FireBaseManager.Instance.LogEvent(CustomEvent.InviteSuccess, "");
                break;

            case FacebookPanelType.Fanpage:
                HintManager.Instance.GetMoreHint(1);
                PlayerPrefs.SetInt("LikeFanPage", 1);
                Controller.Instance.messagePanel.SetUp("THANK YOU", "YOUR FREE HINT HAS BEEN ADDED", "...");
                Controller.Instance.messagePanel.Active();
                FireBaseManager.Instance.LogEvent(CustomEvent.LikedFanPage, "");
                break;
        }

        // Clearing type stops OnApplicationFocus and Reselect from acting on the finished prompt.
        type = FacebookPanelType.None;

        Deactive();
    }

    public void Deactive()
    {
        gameObject.active = false;
    }

    public void Active()
    {
        gameObject.active = true;
    }

    public bool IsActive()
    {
        return gameObject.active;
    }

    public void Share()
    {
		FacebookManager.Instance.ShareLink ();
    }

    public void Invite()
    {
		FacebookManager.Instance.FacebookGameRequest();
    }

    public void OpenFanpage()
    {
        // isGoingToPage blocks repeated taps until focus returns or Show resets it.
        if (isGoingToPage)
        {
            return;
        }
        isGoingToPage = true;
        MasterControl.Instance.ToFanpage();
        openTime = System.DateTime.Now;
    }

    private void OnApplicationFocus(bool focus)
    {
        if (isGoingToPage)
        {
            if (type.Equals(FacebookPanelType.Fanpage))
            {
                if (IsActive())
                {
                    if (focus)
                    {
                        double totalSeconds = System.DateTime.Now.Subtract(openTime).TotalSeconds;
                        // Returning in under three seconds earns nothing, but still clears
                        // isGoingToPage so the player can try again.
                        if (totalSeconds >= 3)
                        {
                            OnAction();
                        }
                        isGoingToPage = false;
                    }
                }
            }
        }
    }
}
