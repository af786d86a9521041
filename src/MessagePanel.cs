/*
 * Drives one popup that shows one of six child panels at a time: a text message, a slice tutorial,
 * two mode tutorials, a congratulation or a connection notice. Each show method turns its own
 * panel on and the other five off, while Active and Deactive toggle the popup itself and register
 * or release it with BackButton. Closing fires the animator's Close trigger, whether it comes from
 * the close button or the back action.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

public class MessagePanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField] Text header, body, footer;
    [SerializeField] GameObject messagePanel, tutPanel, congratPanel, mode2TutPanel, mode1TutPanel, connectionPanel;
    [SerializeField] Text header2, body2, footer2;
    [SerializeField] Text sliceText, massText;
    [SerializeField] Image blockImage, blockImage2;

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
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
    }

    /// <summary>
    /// Produces a "#RRGGBBAA" string for rich-text colour tags; opaque red gives #FF0000FF.
    /// </summary>
    static string HexConverter(Color c)
    {
        return "#" + ColorUtility.ToHtmlStringRGBA(c);
    }

    public void Connection()
    {
        messagePanel.active = false;
        tutPanel.active = false;
        mode2TutPanel.active = false;
        congratPanel.active = false;
        mode1TutPanel.active = false;
        connectionPanel.active = true;
    }

    public void Mode1Tut()
    {
        messagePanel.active = false;
        tutPanel.active = false;
        mode2TutPanel.active = false;
        congratPanel.active = false;
        mode1TutPanel.active = true;
        connectionPanel.active = false;
    }

    public void Mode2Tut(int max, Color color)
    {
        // The colour comes from the theme material of the chapter holding the selected normal
        // level: with 20 levels per chapter, level 25 gives (25 - 1) / 20 = 1, the second
        // material.
        sliceText.text = "<size=10>new mode</size>\n" + "drop <color=" + HexConverter(Controller.Instance.themeMaterials[(PrefInfo.GetSelectedLevel(GameMode.normal) - 1) / Controller.GetTotalLevelPerChapter(GameMode.normal)].color) + ">" + max + "%</color> of";

        blockImage2.color = color;
        blockImage.color = color;

        massText.text = "0/" + max;

        messagePanel.active = false;
        tutPanel.active = false;
        mode2TutPanel.active = true;
        congratPanel.active = false;
        mode1TutPanel.active = false;
        connectionPanel.active = false;
    }

    public void MaxSliceTUt(int current, int max)
    {
        sliceText.text = current + "/" + max;

        messagePanel.active = false;
        tutPanel.active = true;
        mode2TutPanel.active = false;
        mode1TutPanel.active = false;
        congratPanel.active = false;
        connectionPanel.active = false;
    }

    public void Congrat()
    {
        messagePanel.active = false;
        tutPanel.active = false;
        congratPanel.active = true;
        mode1TutPanel.active = false;
        mode2TutPanel.active = false;
        connectionPanel.active = false;
    }

    public void SetUp(string header = "", string body = "", string footer = "...")
    {
        // Both text sets receive the same strings; footer defaults to three dots when omitted.
        this.header.text = this.header2.text = header;
        this.body.text = this.body2.text = body;
        this.footer.text = this.footer2.text = footer;

        messagePanel.active = true;
        congratPanel.active = false;
        tutPanel.active = false;
        connectionPanel.active = false;
        mode1TutPanel.active = false;
        mode2TutPanel.active = false;
    }

    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        BackButton.Instance.Back(false);
    }

    /// <summary>
    /// Reached through the OnBack interface once Active has registered this panel with BackButton.
    /// </summary>
    public void OnBack()
    {
        Back();
    }

}
