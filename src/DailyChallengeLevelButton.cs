/*
 * Drives one day button of the daily challenge list. SetUp draws it as completed, next-to-play or
 * locked from saved progress, and RefreshTimer switches it between a countdown and a ready state.
 * DailyChallengeManager calls RefreshTimer once a second for the current day, while Active and
 * Refresh update the passed-player count and the selection pop-up. Select starts the level only
 * when the day is reachable and both timeLeft and canPlay allow play.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeLevelButton : LevelButton
{
    [SerializeField]
    Text playerPassedTotalText;

    [SerializeField]
    Text timeText;
    [SerializeField]
    Text statusText;

    public int timeLeft;
    [SerializeField]
    GameObject timePanel;

    [SerializeField]
    GameObject statePanel;
    bool canPlay = false;

    public override void SetUp(LevelData levelData, IOnButtonSelected listenner, Color color, GameMode mode)
    {

        int tempTotalStar = PrefInfo.GetTotalStarForLevel(levelData.level, mode);
        bool unLocked = PrefInfo.IsThisLevelUnlocked(levelData.level, mode);
        // A level counts as next-to-play when it is the saved selected level or the day before it
        // is unlocked.
        bool latestStatus = (PrefInfo.GetSelectedLevel(mode) == levelData.level) || PrefInfo.IsThisLevelUnlocked(levelData.level - 1, mode);
        // Skips a rebuild when stars, unlock state and latest state are unchanged and Clean has not
        // run since; canReInit tells callers whether anything changed.
        if (isInit && (tempTotalStar == this.totalStar) && (isUnlocked == unLocked) && (latestStatus == isLatest))
        {
            canReInit = false;
            return;
        }

        canReInit = true;

        this.totalStar = tempTotalStar;
        this.isUnlocked = unLocked;
        this.isLatest = latestStatus;

        Clean();
        this.levelData = levelData;
        this.level = levelData.level;
        this.listenner = listenner;
        this.mode = mode;
        levelText.text = "<size=10>day</size>\n" + level;

         
        // A completed day hides the timer, shows the completed label and colours its stars with
        // the medal colour of its chapter.
        if (isUnlocked)
        {
            panel.color = color;
     
            if (panel.sprite != finishedSprite)
            {
                panel.sprite = finishedSprite;
            }

            timePanel.SetActive(false);
            statusText.text = "<size=10><color=#FFD400>completed</color></size>";
            statePanel.SetActive(true);

            canPlay = true;
            panel.gameObject.SetActive(true);

            for (int i = 0; i < this.totalStar; i++)
            {
                // The chapter is (level - 1) divided by levels per chapter. With 26 per chapter,
                // day 5 gives 4 / 26 = chapter 0.
                int chapter = (levelData.level - 1) / Controller.GetTotalLevelPerChapter(mode);
                stars[i].GetComponent<Image>().color = Controller.Instance.themeMedalColors[chapter];
                stars[i].SetActive(true);
            }
        }
        else
        {
            // The next-to-play day keeps the mode colour, while any later day is greyed together
            // with its corner. All three stars are hidden either way.
            if ((PrefInfo.GetSelectedLevel(mode) == this.level) || PrefInfo.IsThisLevelUnlocked(this.level - 1, mode))
            {
                if (panel.sprite != defaultSprite)
                {
                    panel.sprite = defaultSprite;
                }
                this.panel.color = color;
            }
            else
            {
                if (panel.sprite != defaultSprite)
                {
                    panel.sprite = defaultSprite;
                }
                this.panel.color = this.corner.color = Color.gray;
            }

            for (int i = 0; i < 3; i++)
            {
                stars[i].SetActive(false);
            }
        }

        isInit = true;
    }

    public override void Active(int currentLevel = 1)
    {
        gameObject.SetActive(true);
        try
        {
            // Index level - 1 maps day 1 to the first entry. When the list is too short or
            // missing, a fixed fallback string in the same passed/total form is shown.
            UpdatePlayerPassed(Controller.Instance.dailyPlayerPassedTotal[level - 1]);
        }
        catch
        {
            UpdatePlayerPassed("2433/5394");
        }

        // currentLevel is clamped to the mode's level count, so past the last day the last button
        // is selected.
        if (currentLevel > Controller.GetTotalLevel(mode))
        {
            currentLevel = Controller.GetTotalLevel(mode);
        }

        isSelected = (currentLevel == this.level);

        // The selected button restarts its pop-up only while active, because coroutines cannot
        // start on inactive objects, and registers its transform for this mode in the menu. The
        // other buttons return to default scale.
        if (isSelected)
        {
            StopAllCoroutines();
            if (gameObject.active)
                StartCoroutine(PopUp());
            MenuController.Instance.currentSelectedLevelButtons[(int)mode] = _transform;
        }
        else
        {
            _transform.localScale = defaultScale;
        }
        return;
    }

    /// <summary>
    /// Expects "passed/total". The local player is counted by adding 1 when this day is unlocked,
    /// so "12/40" becomes "13/40". Malformed text is logged and leaves the label unchanged.
    /// </summary>
    public override void UpdatePlayerPassed(string total)
    {
        try
        {
            string[] nums = total.Split('/');
            int passed = int.Parse(nums[0]);
            if (PrefInfo.IsThisLevelUnlocked(level, mode))
            {
                passed += 1;
            }
            playerPassedTotalText.text = passed + "/" + nums[1];
        }catch(Exception e)
        {
            Debug.Log("ERRRO 3058304 "+e);
        }

        
    }

    /// <summary>
    /// Zero or a negative time marks the day ready. Otherwise the seconds become a zero-padded
    /// clock, so 3725 gives 01:02:05; hours are not capped at 99.
    /// </summary>
    public override void RefreshTimer(int timeLeft)
    {

        this.timeLeft = timeLeft;
        if (timeLeft <=0)
        {
            timePanel.SetActive(false);
            statusText.text = "<color=#00FFD0>READY</color>";
            statePanel.SetActive(true);
     
            this.canPlay = true;
        }
        else
        {
            canPlay = false;
            timePanel.SetActive(true);
            statePanel.SetActive(false);

            int hours = timeLeft / 3600;
            int minutes = (timeLeft / 60) % 60;
            int seconds =  (timeLeft % 60);
            timeText.text = (hours <= 9 ? "0":"") +hours+":"+ (minutes <= 9 ? "0" : "") + minutes+":" + (seconds <= 9 ? "0" : "") + seconds;
        }
    }

    /// <summary>
    /// Works like Active, except that it does not activate the object.
    /// </summary>
    public override void Refresh(int currentLevel)
    {

        try
        {
            UpdatePlayerPassed(Controller.Instance.dailyPlayerPassedTotal[level - 1]);
        }
        catch
        {
            UpdatePlayerPassed("2433/5394");
        }

        if (currentLevel > Controller.GetTotalLevel(mode))
        {
            currentLevel = Controller.GetTotalLevel(mode);
        }

        isSelected = (currentLevel == this.level);

        if (isSelected)
        {
            StopAllCoroutines();
            if (gameObject.active)
                StartCoroutine(PopUp());
            MenuController.Instance.currentSelectedLevelButtons[(int)mode] = _transform;
        }
        else
        {
            _transform.localScale = defaultScale;
        }
        return;
    }


    public override void Select()
    {
        // Uses the same reachability rule as SetUp. Starting also needs the countdown finished and
        // canPlay set by SetUp or RefreshTimer.
        if (isUnlocked || ((PrefInfo.GetSelectedLevel(mode) == this.level) || PrefInfo.IsThisLevelUnlocked(this.level - 1, mode)))
        {
            if (timeLeft <= 0 && canPlay)
            {
                isSelected = false;
                listenner.OnSelected(this);
            }
        }

        // Independently of the check above, a running countdown shows the manager's remaining time
        // instead of starting the level.
        if (timeLeft > 0)
        {
            Controller.Instance.messagePanel.SetUp("This level will be available in", "<size=20>" + Controller.Instance.dailyChallengeManager.GetTimeLeft() + "</size>", "Come back later");
            Controller.Instance.messagePanel.Active();
        }
    }
}
