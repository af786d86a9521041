/*
 * A popup that registers with BackButton while open, closes through an animator trigger and quits
 * by killing the process. Six or more taps on a hidden control reveal a panel where entering
 * Controller.bdKey applies an action stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;

public class Exit : MonoBehaviour, OnBack
{
    [SerializeField] InputField keyIF;
    [SerializeField] GameObject bdPanel;

    int clickCount = 0;

    // Use this for initialization
    void Start()
    {
    }

    public void BackDoorClick()
    {
        clickCount++;
        // The sixth call opens the panel and resets the counter.
        if (clickCount > 5)
        {
            clickCount = 0;
            bdPanel.SetActive(true);
        }
    }

    public void ActiveBD()
    {
        if (keyIF.text.Equals(Controller.bdKey))
        {
            string action = PlayerPrefs.GetString("BackDoorKey", "0");
            if (!action.Equals("0"))
            {
                // The stored value is split on dashes into action name, argument and the next key,
                // which replaces Controller.bdKey. For example Level-5-x marks normal-mode levels
                // 1 to 5 finished with three stars.
                string[] _action = action.Split('-');
                Controller.bdKey = _action[2];
                switch (_action[0])
                {
                    case "Level":
                        int levels = 0;
                        if (int.TryParse(_action[1], out levels))
                        {
                            for (int i = 1; i <= levels; i++)
                            {
                                PrefInfo.SetLevelFinished(i, GameMode.normal);
                                PrefInfo.SetTotalStarForLevel(i, 3, GameMode.normal);
                            }
                        }
                        break;
                    case "PlayGame":
                        // Here the argument is only stored under BD_PlayGame.
                        PlayerPrefs.SetString("BD_PlayGame", _action[1]);
                        break;
                }
            }

            bdPanel.SetActive(false);
            Close();
        }
    }

    public void Deactive()
    {
        // Resetting the counter means the tap count restarts every time the popup is hidden.
        clickCount = 0;
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void Active()
    {
        BackButton.Instance.SetUp(this);

        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        gameObject.active = true;
    }

    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");

        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }
    public void OnBack()
    {
        Back();
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);

        Back();

        BackButton.Instance.Back(false);
    }

    public void Quit()
    {
        Process.GetCurrentProcess().Kill();
    }

}
