/*
 * Shows the end-of-level result: a congratulation line chosen by medal count, medals popped in one
 * by one, and either a replay or a free-hint button. The canPress flag lets only one of NextLevel
 * or Retry run per showing until Clean resets it, and press stops the medal animation once the
 * player has moved on. When the finished level is the last of a chapter, NextLevel first fills the
 * shared message panel with a chapter summary and waits for it to close before advancing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ResultPanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField]
    private Image[] medalImages;
    [SerializeField]
    private Image[] medalImages2;
    [SerializeField]
    private Text congratText;
    /// <summary>
    /// Set once the player leaves the panel; PrepareMedal checks it to stop popping further medals.
    /// </summary>
    private bool press;
    /// <summary>
    /// 1-based level number from SetUp, used to detect the end of a chapter.
    /// </summary>
    private int currentLevel;

    [SerializeField]
    public GameObject replayButton;
    [SerializeField]
    public GameObject freeHintButton;
    [SerializeField]
    public GameObject freeHintNotify;
    [SerializeField]
    private FacebookPanel fbPanel;
    [SerializeField]
    private RectTransform holderPanel;

    /// <summary>
    /// Guards against a second press; cleared by NextLevel or Retry and restored only by Clean.
    /// </summary>
    private bool canPress = true;
    /// <summary>
    /// Clears both input flags and hides the three medal images at full opacity and normal scale,
    /// ready for MedalPop; medalImages2 must hold at least three entries.
    /// </summary>
    public void Clean()
    {
        canPress = true;
        press = false;
        for(int i=0;i<3;i++){
            medalImages2[i].gameObject.SetActive(false);
            medalImages2[i].color = new Color(1, 1, 1, 1);
            medalImages2[i].transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// Does nothing unless HintManager allows an ad; otherwise logs the request and asks for a
    /// rewarded ad of the FreeHint kind.
    /// </summary>
    public void WatchAdFreeHint(){
        if(HintManager.Instance.canWatchAd){
            MasterControl.Instance.CheckConnection();
        FireBaseManager.Instance.LogFreeHint();
            MasterControl.Instance.ShowRewardedAd(RewardType.FreeHint);

        }
    }
    /// <summary>
    /// Grants one hint and resets the hint timer, then advances; Clean runs first so canPress is
    /// true again and NextLevel is not blocked.
    /// </summary>
    public void OnWatchAd()
    {
        Clean();
        HintManager.Instance.justWatchFreeHint = true;
        HintManager.Instance.ResetTimer();
        HintManager.Instance.GetMoreHint(1);
        NextLevel();
    }
    public void NextLevel()
    {
        if (canPress == false) return;
        canPress = false;
        // A level number divisible by the chapter size ends a chapter: with 20 levels per chapter,
        // level 40 gives 0 and shows the summary, while level 41 goes straight on.
        if (currentLevel% Controller.GetTotalLevelPerChapter(GameController.Instance.selectedLevelData.mode) == 0)
        {
            StartCoroutine(WaitForMessage());
        }
        else
        {
            GameController.Instance.NextLevel();
            Close();
            press = true;
        }
    }
    private static string HexConverter(Color c)
    {
        return "#" + ColorUtility.ToHtmlStringRGBA(c);
    }
    IEnumerator WaitForMessage()
    {

        // Zero-based chapter of the finished level: level 40 with 20 per chapter gives (40-1)/20 =
        // 1, shown to the player as chapter 2.
        int chapter = (currentLevel - 1) / Controller.GetTotalLevelPerChapter(GameController.Instance.selectedLevelData.mode);
        string chapterName = "<color=" + HexConverter(Controller.Instance.themeMaterials[chapter].color) + ">" + Controller.Instance.themeMaterials[chapter].name + "</color>";

        GameMode mode = GameController.Instance.selectedLevelData.mode;
        int totalStar = PrefInfo.GetTotalStarForChapter(chapter+1,GameController.Instance.selectedLevelData.mode);
        // Maximum medals for the chapter, three per level.
        int totalLevel = Controller.GetTotalLevelPerChapter(GameController.Instance.selectedLevelData.mode) * 3;

        string more = "";

        try{
             // No welcome line is added after the last chapter; any exception while building it
             // leaves the line empty.
             if (chapter + 1 != Controller.GetTotalChapter(GameController.Instance.selectedLevelData.mode))
            {
                if (mode.Equals(GameMode.normal))
                {
                    more = "<size=12>Welcome to chapter</size> <size=18><color=" + HexConverter(Controller.Instance.themeMaterials[chapter+1].color) +">" + Controller.Instance.themeMaterials[chapter + 1].name + "</color></size>";
                }
                else if (mode.Equals(GameMode.hardest))
                {
                    // chapter + 2 is the next chapter's 1-based number.
                    more = "<size=12>Welcome to</size><size=18><color=#F94141> HARDEST " + (chapter + 2) + " </color></size>";

                }
                else if (mode.Equals(GameMode.halloween))
                {
                    more = "<size=12>Happy Halloween</size>";

                }else if (mode.Equals(GameMode.christmas))
                {
                    more = "<size=12>Merry Christmas</size>";
                
                }
                else if (mode.Equals(GameMode.valentine))
                {
                    more = "<size=12>Happy Valentine</size>";
                
                }
        }
        }catch{

        }
        SoundManager.Instance.PlaySFX(SFX.win,0.5f);
        EffectManager.Instance.FireWork();
        if (mode.Equals(GameMode.normal))
        {
            Controller.Instance.messagePanel.SetUp("CONGRATULATION", "YOU FINISHED CHAPTER <size=14>" + chapterName + "</size> WITH\n<size=18>" + totalStar + "/" + totalLevel + " MEDALS</size>",more);

        }
        else if (mode.Equals(GameMode.hardest))
        {
            Controller.Instance.messagePanel.SetUp("CONGRATULATION", "YOU FINISHED <size=15><color=#F94141>HARDEST " + (chapter + 1) +"</color></size> WITH\n<size=18>" + totalStar + "/" + totalLevel + " MEDALS</size>",more);

        }
        else if (mode.Equals(GameMode.halloween))
        {
            Controller.Instance.messagePanel.SetUp("CONGRATULATION", "YOU FINISHED <size=15><color=" + HexConverter(Controller.Instance.GetThemeColor(GameMode.halloween)) + ">HALLOWEEN " + (chapter + 1) +"</color></size> WITH\n<size=18>" + totalStar + "/" + totalLevel + " MEDALS</size>", more);
        }else if (mode.Equals(GameMode.christmas))
        {
            Controller.Instance.messagePanel.SetUp("CONGRATULATION", "YOU FINISHED <size=15><color=#DE1F1B>CHRISTMAS " + (chapter + 1) +"</color></size> WITH\n<size=18>" + totalStar + "/" + totalLevel + " MEDALS</size>", more);
        
        }
        else if (mode.Equals(GameMode.valentine))
        {
            Controller.Instance.messagePanel.SetUp("CONGRATULATION", "YOU FINISHED <size=15><color=#DE1F1B>CHOCOLATE " + (chapter + 1) +"</color></size> WITH\n<size=18>" + totalStar + "/" + totalLevel + " MEDALS</size>", more);
        
        }
        Controller.Instance.messagePanel.Congrat();
        Controller.Instance.messagePanel.Active();
        // Control stays here until the player dismisses the summary.
        GameObject messagePanel = Controller.Instance.messagePanel.gameObject;
        while (messagePanel.activeSelf)
        {

            yield return null;
        }
        // One more frame passes after the panel hides before the next level loads.
        yield return null;
        GameController.Instance.NextLevel();
        Close();
        press = true;

    }
    public void Retry()
    {
        if (canPress == false) return;
        canPress = false;
        GameController.Instance.Retry();
        Close();
        press = true;

    }
    public void SetUp(int level, int totalStar)
    {
        Clean();
        // Integer Random.Range excludes the upper bound, so this picks one of five variants, 0 to
        // 4.
        int random = Random.Range(0, 5);
        // Zero medals, or a lookup that throws, shows the fallback text.
        if (totalStar != 0)
        {
            try {
                congratText.text = ((Controller.congratTexts[totalStar - 1, random]).ToUpper());
            }catch{
                congratText.text = "Try again later";
            }
        }else
        {
            congratText.text = "Try again later";
        }
        if (freeHintButton != null)
        {
            // Three medals offer the free hint in place of replay.
            if (totalStar == 3)
            {
                freeHintButton.SetActive(true);
                replayButton.SetActive(false);
            }
            else
            {
                replayButton.SetActive(true);
                freeHintButton.SetActive(false);

            }
        }
        // The medal coroutine takes the count directly and does not read currentLevel.
        StartCoroutine(PrepareMedal(totalStar));
        currentLevel = level;
        if(GameController.Instance.selectedLevelData.mode.Equals(GameMode.christmas)){
            // Christmas mode lowers the holder panel by 65 units; every other mode keeps it
            // centred.
            holderPanel.localPosition = new Vector3(0,-65);
        }else{
            holderPanel.localPosition = Vector3.zero;
        }
        fbPanel.Show();
    }
    /// <summary>
    /// Starts the medal at double size and transparent, then each frame moves 20% of the way to
    /// normal size and full opacity. The scale gap shrinks by 0.8 per frame, so from 2 it takes 18
    /// frames to reach 1.02 or below, after which scale and alpha are set exactly.
    /// </summary>
    IEnumerator MedalPop(int i)
    {
        var medal = medalImages2[i].transform;
        medalImages2[i].gameObject.SetActive(true);
        Color color = medalImages2[i].color;
        color.a = 0;
        medalImages2[i].color = color;
        color.a = 1;
        medal.localScale = new Vector3(2, 2, 1);
        while (medal.localScale.x > 1.02f)
        {
            medal.localScale = Vector3.Lerp(medal.localScale, new Vector3(1, 1), 0.2f);
            medalImages2[i].color = Color.Lerp(medalImages2[i].color, color, 0.2f);
            yield return null;
        }
        medal.localScale = Vector3.one;
        color.a = 1;
        medalImages2[i].color = color;
    }
    IEnumerator PrepareMedal(int totalStar)
    {
        // Medal sounds are taken as consecutive SFX values starting at medal0, one step per medal.
        int sfx = (int)SFX.medal0;

        // After a 0.2 s start, each medal waits 0.1 s before popping.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < totalStar; i++)
        {
            SoundManager.Instance.PlaySFX((SFX)sfx, 0.3f);
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(MedalPop(i));
            sfx++;

            // Waits 0.3 s between medals, checking press every frame so leaving the panel cuts the
            // sequence short.
            float timer = 0.3f;
            while(timer>0){
                if(press) yield break;
                timer-=Time.deltaTime;
                yield return null;
            }
        }

    }
    void Start()
    {
    }

    public void Deactive()
    {
        BackButton.Instance.Done();
        gameObject.SetActive(false);
    }

    public void Active()
    {
        BackButton.Instance.SetUp(this);
        gameObject.SetActive(true);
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
    /// The back key counts as continuing, so it advances, or shows the chapter summary, before
    /// closing.
    /// </summary>
    public void OnBack()
    {
        NextLevel();
        Back();
    }

}
