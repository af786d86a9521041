/*
 * Present reward popup: SetUp picks a random box sprite, writes the reward text and shows the
 * closed box. OpenPresent runs the opening sequence: box animation, reward reveal with firework
 * and sound after 0.5 seconds, then hides the reward and plays the close animation one second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PresentBox : MonoBehaviour
{
    [SerializeField]
    private GameObject presentBox;
    [SerializeField]
    private GameObject rewardBox;
    [SerializeField]
    private Text rewardText;
    [SerializeField]
    private Sprite[] presentBoxSprites;
    [SerializeField]
    private Image presentImage;
    void Start()
    {

    }

    public void SetUp(int amountHint = 0, int amountSkip = 0)
    {

        presentImage.sprite = presentBoxSprites[Random.Range(0, presentBoxSprites.Length)];

        presentBox.SetActive(true);
        rewardBox.SetActive(false);

        // Text is singular only for exactly one, e.g. 1 gives "1 HINT" and 3 gives "3 HINTS".
        if(amountHint != 0)
        {
            rewardText.text = amountHint + (amountHint == 1 ? " HINT" : " HINTS");

        }

        // When both amounts are non-zero the skip text overwrites the hint text; when both are
        // zero the text is left as it was.
        if (amountSkip != 0)
        {
            rewardText.text = amountSkip + (amountSkip == 1 ? " SKIP" : " SKIPS");
        }


        Active();
    }

    public void Deactive()
    {
        this.gameObject.active = false;
    }

    public void Active()
    {
        this.gameObject.active = true;
    }

    public void Close()
    {
        this.GetComponent<Animator>().SetTrigger("Close");
    }

    public void OpenPresent()
    {
        StartCoroutine(DoOpen());
    }

    IEnumerator DoOpen()
    {
        presentBox.GetComponent<Animator>().SetTrigger("Open");
        // The 0.5 second wait gives the open animation time before the reward appears; the whole
        // sequence lasts about 1.5 seconds.
        yield return new WaitForSeconds(0.5f);
        ShowReward();
        yield return new WaitForSeconds(1f);
        DoneUnboxing();
    }



    public void ShowReward()
    {
        EffectManager.Instance.FireWork();
        SoundManager.Instance.PlaySFX(SFX.unboxPresent,0.5f);
        presentBox.SetActive(false);
        rewardBox.SetActive(true);
    }

    public void DoneUnboxing()
    {
        rewardBox.SetActive(false);
        Close();
    }

}
