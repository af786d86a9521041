/*
 * Runs the in-level game screen. SetUp builds the level through levelGenerator, picks the theme
 * and background from the level's chapter, and shows the UI. OnFinished records progress and shows
 * the result. NextLevel and Retry decide what comes next and restart play through
 * WaitForPrepareGame, which hands off to Controller.PrepareGame. Two counters persist across
 * levels: countHint counts retries down toward the stuck-hint panel, and countTilAd counts CheckAd
 * calls down toward an interstitial ad. Modal steps such as the present box, rate, confirm and
 * stuck-hint panels run as coroutines that poll each frame until their panel closes, then
 * continue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class GameController : MonoBehaviour, OnBack, IOnLevelFinished, ICleanable
{

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static GameController Instance;

    [SerializeField]
    private Transform gameUI;
    public LevelGenerator levelGenerator;
    public GameUI ui;
    /// <summary>
    /// Starts as normal-mode level 0 and is replaced by SetUp and NextLevel. Retry and the waiting
    /// coroutines restart whatever this holds at the time they run.
    /// </summary>
    public LevelData selectedLevelData = new LevelData(0, GameMode.normal);

    private Transform _transform;

    [SerializeField]
    public Collector collector;
    [SerializeField]
    private Rate rate;
    [SerializeField]
    private ConfirmPanel confirmPanel;

    // BACKGROUND COLOR CHANGING
    [SerializeField]
    private Image backGroundImage;
    [SerializeField]
    private Image topPanelImage;

    // TEST TRACK PLAY ATTEMP
    [SerializeField]
    private int playAttemp = 0;


    /// <summary>
    /// True once the stuck-hint panel has been shown. It blocks a second showing in Retry and tells
    /// CheckStuck to refill countHint. OnFinished and WaitForPresent clear it after calling
    /// CheckStuck.
    /// </summary>
    private bool didShowStuck;



    /// <summary>
    /// Retries left before the stuck-hint panel appears. Retry lowers it, and CheckStuck, OnBack
    /// and Close set it to random values.
    /// </summary>
    [SerializeField]
    private int countHint = 10;

    /// <summary>
    /// Calls of CheckAd left before an interstitial is attempted. Each stuck-hint panel shown adds
    /// one.
    /// </summary>
    [SerializeField]
    public int countTilAd = 5;

    [SerializeField]
    private Sprite oceanBackGroundImage;

    /// <summary>
    /// Back presses are ignored while ShowGame is sliding the screen in.
    /// </summary>
    private bool canBack;

    /// <summary>
    /// Set by StopWaitingForStuckHintPanel so that WaitForStuckHIntPanel does not restart the level
    /// when its panel closes.
    /// </summary>
    private bool isUsingHint;


    /// <summary>
    /// The screen starts inactive. Show, through Active, is what turns it on and registers it with
    /// BackButton.
    /// </summary>
    void Awake()
    {
        _transform = transform;
        Instance = this;
        gameObject.active = false;
    }

    /// <summary>
    /// Plays the slice sound, then slices the current map and has it recompute its requirement, in
    /// that order.
    /// </summary>
    public void DoSlice()
    {
        SoundManager.Instance.PlaySFX(SFX.slice,1f);
        levelGenerator.selectedLevelMap.DoSlice();
        levelGenerator.selectedLevelMap.SetRequirement();
    }


    public void SetUp(LevelData levelData)
    {
        // playAttemp only counts SetUp calls and feeds the log line below.
        playAttemp++;
        Debug.Log("PLAY ATTEMP: " + playAttemp);

        selectedLevelData = levelData;

        // SET UP EVERY THING
        levelGenerator.SetUp(this, levelData);
        // The collector is pointed at the map that levelGenerator.SetUp has just built, so this
        // must follow that call.
        collector.selectedLevelMap = levelGenerator.selectedLevelMap;
        // Integer division turns the 1-based level into a 0-based chapter. For example, with 20
        // levels per chapter, level 20 gives chapter 0 and level 21 gives chapter 1.
        int chapter = (levelData.level - 1) / (Controller.GetTotalLevelPerChapter(levelData.mode));
        Color backGroundColor = Controller.Instance.GetBackGroundColor(chapter, levelData.mode);

        // CHECK FOR BACKGROUND TEXTURE
        if (Controller.Instance.themeMaterials[chapter].name.Equals("Ocean")) // OCEAN CHAP
        {
            // The ocean theme is chosen by the name of the chapter's theme material, whatever the
            // level's mode. The top panel is hidden and no background colour is applied.
            ThemeManager.Instance.ChangeTheme(GameMode.ocean);
            topPanelImage.gameObject.active = false;
        }
        else
        {
            ThemeManager.Instance.ChangeTheme(levelData.mode);

            // Christmas and valentine levels also hide the top panel. Every other mode shows it.
            if (selectedLevelData.mode.Equals(GameMode.christmas) || selectedLevelData.mode.Equals(GameMode.valentine))
            {
                topPanelImage.gameObject.active = false;
            }
            else
            {
                topPanelImage.gameObject.active = true;
            }

            StartCoroutine(ChangeBackGroundColor(backGroundColor));
        }


        // The tutorial shows only for normal mode, while level 2 is still locked, and only once
        // per install.
        if (!PrefInfo.IsThisLevelUnlocked(2, levelData.mode) && PlayerPrefs.GetInt("DidShowTutorial",0) == 0 && levelData.mode.Equals(GameMode.normal))
        {
            // The flag is stored before the panel calls, so a failure inside the try still keeps
            // the tutorial from showing again.
            PlayerPrefs.SetInt("DidShowTutorial", 1);
            try
            {
                Controller.Instance.messagePanel.Mode1Tut();
                Controller.Instance.messagePanel.Active();
            }
            catch
            {
                Debug.Log("LOI 3519340192412");
            }
        }

        

        // SHOW UI
        ui.SetUp(levelData);
    }

    IEnumerator ChangeBackGroundColor(Color c)
    {
        // Both images get the colour at once, so the panel and background always match.
        backGroundImage.color = topPanelImage.color = c;
        while (backGroundImage.color != c)
        {
            yield return null;
        }
        backGroundImage.color = topPanelImage.color = c;
    }


    /// <summary>
    /// totalStar defaults to 0, as when SkipLevel calls this. A skipped challenge level therefore
    /// never earns the free hint.
    /// </summary>
    public void OnFinished(LevelMap levelMap, int totalStar = 0)
    {
        if (selectedLevelData.mode.Equals(GameMode.challenge))
        {
            if (!PrefInfo.IsThisLevelUnlocked(levelMap.levelData.level, selectedLevelData.mode))
            {
                Controller.Instance.dailyChallengeManager.UnlockLevel(selectedLevelData);
            }

            // A challenge level finished with 3 stars for the first time grants one hint and opens
            // the present box. The usual finish steps are deferred to WaitForPresent until that
            // box closes.
            if (!PrefInfo.GetReceivedFreeHint(selectedLevelData.level, selectedLevelData.mode) && totalStar == 3)
            {
                ui.result.freeHintNotify.SetActive(true);
                HintManager.Instance.GetMoreHint(1);
                PrefInfo.SetReceivedFreeHint(selectedLevelData.level, selectedLevelData.mode);
                Controller.Instance.presentBox.SetUp(1);
                StartCoroutine(WaitForPresent(levelMap, totalStar));
            }
            else
            {
                CheckStuck();
                didShowStuck = false;

                // If the finished level is not yet counted as unlocked, the mode's unlocked total
                // grows by one before the level is marked finished.
                if (!PrefInfo.IsThisLevelUnlocked(levelMap.levelData.level, selectedLevelData.mode))
                {
                    PrefInfo.SetTotalUnlockedLevel(PrefInfo.GetTotalUnlockedLevel(selectedLevelData.mode) + 1, selectedLevelData.mode);
                }

                PrefInfo.SetLevelFinished(levelMap.levelData.level, selectedLevelData.mode);
                ui.ShowResult(levelMap.levelData.level, totalStar);
                ui.result.freeHintNotify.SetActive(false);
                FacebookManager.Instance.LogLevelEnd(selectedLevelData.level, selectedLevelData.mode);
            }
        }
        else
        {
            CheckStuck();
            didShowStuck = false;

            if (!PrefInfo.IsThisLevelUnlocked(levelMap.levelData.level, selectedLevelData.mode))
            {
                PrefInfo.SetTotalUnlockedLevel(PrefInfo.GetTotalUnlockedLevel(selectedLevelData.mode) + 1, selectedLevelData.mode);
            }

            PrefInfo.SetLevelFinished(levelMap.levelData.level, selectedLevelData.mode);
            ui.ShowResult(levelMap.levelData.level, totalStar);
            ui.result.freeHintNotify.SetActive(false);
            FacebookManager.Instance.LogLevelEnd(selectedLevelData.level, selectedLevelData.mode);
        }
    }


    /// <summary>
    /// Repeats OnFinished's finish steps for the present-box case. It waits one frame, then waits
    /// until the present panel is inactive, before recording progress and showing the result.
    /// </summary>
    IEnumerator WaitForPresent(LevelMap levelMap, int totalStar = 0)
    {
        yield return null;
        var presentPanel = Controller.Instance.presentBox.gameObject;

        while (presentPanel.active)
        {
            yield return null;
        }

        CheckStuck();
        didShowStuck = false;

        if (!PrefInfo.IsThisLevelUnlocked(levelMap.levelData.level, selectedLevelData.mode))
        {
            PrefInfo.SetTotalUnlockedLevel(PrefInfo.GetTotalUnlockedLevel(selectedLevelData.mode) + 1, selectedLevelData.mode);
        }

        PrefInfo.SetLevelFinished(levelMap.levelData.level, selectedLevelData.mode);
        ui.ShowResult(levelMap.levelData.level, totalStar);
        ui.result.freeHintNotify.SetActive(false);
        FacebookManager.Instance.LogLevelEnd(selectedLevelData.level, selectedLevelData.mode);
    }

    // ON CLICK NEXT LEVEL BUTTON
    public void NextLevel()
    {
        // special case LOG PASSING HARDEST MODE TO FIREBAS
        if (selectedLevelData.mode.Equals(GameMode.hardest))
        {
            FireBaseManager.Instance.LogLevelPassed(selectedLevelData.level, selectedLevelData.mode);
        }


        // A failure in the Facebook logging is only logged, so it cannot stop the move to the next
        // level.
        try
        {
            FacebookManager.Instance.LogLevel(selectedLevelData.level, selectedLevelData.mode);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
        

        // final level in current mode
        if (selectedLevelData.level >= Controller.GetTotalLevel(selectedLevelData.mode))
        {
            // At the last level of a mode, the game screen closes to the menu and a mode-specific
            // message is shown. Modes with no branch here still get the panel activated with
            // whatever it last held.
            Close();

            if (selectedLevelData.mode.Equals(GameMode.normal))
            {
                Controller.Instance.messagePanel.SetUp("Thank you for playing this game",
                                       "We're working on more levels for a future update.",
                                       "But have you played <color=#F94141>Hardest Mode</color>???");
            }
            else if (selectedLevelData.mode.Equals(GameMode.hardest))
            {
                Controller.Instance.messagePanel.SetUp("Thank you for playing this game",
                                      "We're working on more levels for a future update.",
                                      "You can still continue playing normal mode");
            }
            else if (selectedLevelData.mode.Equals(GameMode.halloween))
            {
                Controller.Instance.messagePanel.SetUp("HAPPY HALLOWEEN!!!",
                                      "...",
                                      "You can still continue playing normal mode");
            }
            else if (selectedLevelData.mode.Equals(GameMode.challenge))
            {
                Controller.Instance.messagePanel.SetUp("Thank you for playing this game",
                                      "We're working on more levels for a future update.",
                                      "You can still continue playing normal mode");
            }
            else if (selectedLevelData.mode.Equals(GameMode.christmas))
            {
                Controller.Instance.messagePanel.SetUp("MERRY CHRISTMAS!!!",
                                      "and a happy new year",
                                      "You can still continue playing normal mode");
            }
            else if (selectedLevelData.mode.Equals(GameMode.valentine))
            {
                Controller.Instance.messagePanel.SetUp("HAPPY VALENTINE!!!",
                                      "<3",
                                      "You can still continue playing normal mode");
            }

            Controller.Instance.messagePanel.Active();
        }
        else
        {
            // next level
            selectedLevelData = selectedLevelData.next;


            // EXCEPTION: EACH TIME PLAYER FINISHED A CHAPTER A NOTIFICATION WILL POP UP
            if (selectedLevelData.mode.Equals(GameMode.normal))
            {
                // The hardest-mode phase indexes hardestModeUnlockedLevels. Each phase's notice is
                // shown once, when the normal level just completed (the new level minus one)
                // reaches that phase's threshold.
                int curHardestModePhase = PrefInfo.GetHardestModePhase();
                if (curHardestModePhase < Controller.GetTotalChapter(GameMode.hardest))
                {
                    if (selectedLevelData.level - 1 >= Controller.hardestModeUnlockedLevels[curHardestModePhase]
                    && PlayerPrefs.GetInt("DidShowHardestModeNotification_AtPhase_" + (curHardestModePhase), 0) == 0)
                    {
                        confirmPanel.SetUp(curHardestModePhase);
                        confirmPanel.Active();
                        StartCoroutine(WaitForConfirmPanel());

                        // The phase advances and the flag is set right away. The early return
                        // leaves starting the next level to WaitForConfirmPanel once the panel
                        // closes.
                        PrefInfo.SetHardestModePhase(PrefInfo.GetHardestModePhase() + 1);
                        PlayerPrefs.SetInt("DidShowHardestModeNotification_AtPhase_" + (curHardestModePhase), 1);

                        return;
                    }
                }

                // The rate panel is offered only if the player has not rated, and only on reaching
                // level 51 or 111, each at most once. WaitForRatePanel runs either way and simply
                // proceeds if no panel is open.
                if (PlayerPrefs.GetInt("Rate", 0) == 0)
                {
                    if (selectedLevelData.level == 51)
                    {
                        if (PlayerPrefs.GetInt("DidRateAtLevel_51", 0) == 0)
                        {
                            PlayerPrefs.SetInt("DidRateAtLevel_51", 1);

                            rate.Active(false);
                        }
                    }
                    else if (selectedLevelData.level == 111)
                    {
                        if (PlayerPrefs.GetInt("DidRateAtLevel_111", 0) == 0)
                        {
                            PlayerPrefs.SetInt("DidRateAtLevel_111", 1);

                            rate.Active(false);
                        }
                    }
                }

                StartCoroutine(WaitForRatePanel());
            }
            else if (selectedLevelData.mode.Equals(GameMode.hardest))
            {
                // Same chapter arithmetic as SetUp. The next hardest chapter opens only when the
                // normal-mode unlocked total reaches hardestModeUnlockedLevels for that chapter;
                // otherwise the screen returns to the menu.
                int chapter = (selectedLevelData.level - 1) / Controller.GetTotalLevelPerChapter(GameMode.hardest);
                if(PrefInfo.GetTotalUnlockedLevel(GameMode.normal) < Controller.hardestModeUnlockedLevels[chapter])
                {
                    Close();
                }
                else
                {
                    SoundManager.Instance.PlaySFX(SFX.nextLevel);
                    Flash.Instance.Active();
                    StartCoroutine(WaitForPrepareGame(selectedLevelData));
                }
            }
            else
            {
                // Event modes continue only while they are the menu's current event. An ended
                // challenge returns to the menu with a message, and any other mode leaves the
                // screen as it is.
                if (selectedLevelData.mode.Equals(MenuController.Instance.currentEvent))
                {
                    SoundManager.Instance.PlaySFX(SFX.nextLevel);
                    Flash.Instance.Active();
                    StartCoroutine(WaitForPrepareGame(selectedLevelData));
                }
                else
                { // special case: for challenge mode
                    if (selectedLevelData.mode.Equals(GameMode.challenge))
                    {
                        Close();
                        Controller.Instance.messagePanel.SetUp("Awesome",
                                      "You've finished today puzzle",
                                      "Come back later to continue playing");

                        Controller.Instance.messagePanel.Active();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, then polls until the rate panel is inactive, and only then starts the next
    /// level with the usual sound, flash and delayed prepare.
    /// </summary>
    IEnumerator WaitForRatePanel()
    {
        yield return null;
        while (rate.IsActive())
        {
            yield return null;
        }
        SoundManager.Instance.PlaySFX(SFX.nextLevel);
        Flash.Instance.Active();
        StartCoroutine(WaitForPrepareGame(selectedLevelData));
    }

    /// <summary>
    /// The same wait-then-start sequence as WaitForRatePanel, gated on the hardest-mode confirm
    /// panel.
    /// </summary>
    IEnumerator WaitForConfirmPanel()
    {
        yield return null;
        while (confirmPanel.IsActive())
        {
            yield return null;
        }

        SoundManager.Instance.PlaySFX(SFX.nextLevel);
        Flash.Instance.Active();
        StartCoroutine(WaitForPrepareGame(selectedLevelData));
    }





    /// <summary>
    /// Passes cleaning on to the level generator, the UI and the collector.
    /// </summary>
    public void Clean()
    {
        levelGenerator.Clean();
        ui.Clean();
        collector.Clean();
    }

    /// <summary>
    /// Only slides out if the screen is active, since HideGame ends by deactivating it.
    /// </summary>
    public void Hide()
    {
        if (gameObject.active)
        {
            StartCoroutine(HideGame());
        }
    }

    public void Show()
    {
        Active();
        if (gameObject.active)
        {
            StartCoroutine(ShowGame());
        }
    }


    IEnumerator HideGame()
    {

        // The target lies past the stop point of 8, so each 30% lerp step still crosses it in a
        // finite number of frames before the position is snapped to exactly 8.
        Vector2 to = new Vector2(8.5f, 0f);

        while (_transform.localPosition.x < 8f)
        {

            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }
        _transform.localPosition = new Vector3(8f, 0f);
        Deactive();
    }


    IEnumerator ShowGame()
    {
        // Back input is blocked for the whole slide plus 0.1 s, and both OnBack and the global
        // BackButton are reopened together at the end.
        canBack = false;
        BackButton.Instance.canPress = false;

        Vector2 from = new Vector2(8f, 0f);
        Vector2 to = new Vector2(-0.5f, 0f);
        _transform.localPosition = from;
        // Each frame covers 30% of the remaining distance toward -0.5. From 8, x goes to 5.45,
        // then 3.665, and so on, until it passes 0 and is snapped to 0.
        while (_transform.localPosition.x > 0f)
        {

            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }
        _transform.localPosition = new Vector3(0f, 0f);

        yield return new WaitForSeconds(0.1f);

        canBack = true;
        BackButton.Instance.canPress = true;
    }
    

    /// <summary>
    /// The check keeps BackButton.SetUp from running twice when Show is called on an already active
    /// screen.
    /// </summary>
    public void Active()
    {
        if (!gameObject.active)
        {
            gameObject.active = true;
            BackButton.Instance.SetUp(this);
        }
        
    }

    /// <summary>
    /// Always deactivates and releases the back button, even if the screen is already inactive.
    /// </summary>
    public void Deactive()
    {
        gameObject.active = false;
        BackButton.Instance.Done();
    }





    /// <summary>
    /// Each retry lowers countHint. At zero the stuck-hint panel shows once instead of restarting,
    /// and countHint is set to 1000000 so it cannot trigger again before a finished level resets it.
    /// </summary>
    public void Retry()
    {
        // check stuck and ad
        countHint--;
        if (countHint <= 0 && !didShowStuck)
        {
            didShowStuck = true;
            countHint = 1000000;
            StartCoroutine(WaitForStuckHIntPanel());
        }
        else
        {
            // The normal retry plays the flash and the restart sound, then rebuilds the same level
            // 0.2 s later.
            Flash.Instance.Active();
            SoundManager.Instance.PlaySFX(SFX.restart);
            StartCoroutine(WaitForPrepareGame(selectedLevelData));
        }

        // Every retry logs a level end, including the one that opens the stuck-hint panel.
        FacebookManager.Instance.LogLevelEnd(selectedLevelData.level, selectedLevelData.mode);
        return;
    }


    /// <summary>
    /// Refills countHint only after the stuck panel has been shown. Random.Range with integers
    /// excludes the maximum, so normal mode gets 10–13, rising to 13–15 above level 100 and 14–18
    /// above level 200, while hardest mode gets 11–15. Other modes keep the 1000000 set by Retry.
    /// </summary>
    public void CheckStuck()
    {
        if (!didShowStuck)
        {
            return;
        }

        if (selectedLevelData.mode.Equals(GameMode.normal))
        {
            countHint = Random.Range(10, 14);

            if (selectedLevelData.level > 200)
            {
                countHint = Random.RandomRange(14, 19);
            }
            else if (selectedLevelData.level > 100)
            {
                countHint = Random.RandomRange(13, 16);
            }
        }
        else if (selectedLevelData.mode.Equals(GameMode.hardest))
        {
            countHint = Random.RandomRange(11, 16);
        }
    }


    /// <summary>
    /// Called when a hint is used from the stuck panel, so that closing it does not also restart
    /// the level.
    /// </summary>
    public void StopWaitingForStuckHintPanel()
    {
        isUsingHint = true;
    }


    IEnumerator WaitForStuckHIntPanel()
    {
        // Pushes the next interstitial back by one CheckAd call.
        countTilAd++;

        ui.hintPanel_Stuck.Active();
        var panel = ui.hintPanel_Stuck.gameObject;
        while (panel.active)
        {
            yield return null;
        }

        // The level is rebuilt only if no hint was used. The flag is cleared afterwards so the
        // next panel starts fresh.
        if (!isUsingHint)
        {
            
            Flash.Instance.Active();
            StartCoroutine(WaitForPrepareGame(selectedLevelData));
        }

        isUsingHint = false;
    }


    /// <summary>
    /// Runs PrepareGame 0.2 s after the flash and sound that its callers start.
    /// </summary>
    IEnumerator WaitForPrepareGame(LevelData levelData)
    {
        yield return new WaitForSeconds(0.2f);
        PrepareGame(levelData);
    }


    /// <summary>
    /// Once the countdown reaches zero, an ad is tried on every call until one shows. Normal mode
    /// tries only above level 15, and the countdown resets only when ShowInterstitialAd returns
    /// true.
    /// </summary>
    public void CheckAd()
    {
        countTilAd--;

        if (countTilAd <= 0)
        {
            
            if (selectedLevelData.mode.Equals(GameMode.normal))
            {
                if (selectedLevelData.level > 15)
                {
                    if (MasterControl.Instance.ShowInterstitialAd())
                    {
                        
                        if (selectedLevelData.level <= 50)
                        {
                            countTilAd = 5 + 1;
                        }
                        else if (selectedLevelData.level <= 100)
                        {
                            countTilAd = 4 + 1;
                        }
                        else if (selectedLevelData.level <= 200)
                        {
                            // The integer maximum is exclusive, so this gives 4 or 5. Level 40,
                            // for example, resets the count to 6.
                            countTilAd = Random.RandomRange(3, 5) + 1; 
                        }
                        else
                        {

                            countTilAd = 3 + 1;
                        }
                    }
                }
            }
            else
            {
                // Every mode other than normal tries an ad regardless of level and resets to 4
                // when it shows.
                if (MasterControl.Instance.ShowInterstitialAd())
                {
                    countTilAd = 3 + 1;
                }
            }
        }




    }


    public void PrepareGame(LevelData levelData)
    {
        Controller.Instance.PrepareGame(levelData);
    }

    /// <summary>
    /// Ignored while ShowGame is still sliding in. Otherwise it refills countHint with 6–8 and
    /// returns to the menu.
    /// </summary>
    public void OnBack()
    {
        if (canBack)
        {
            SoundManager.Instance.PlaySFX(SFX.backhome);
            countHint = Random.RandomRange(6, 9);
            Controller.Instance.PrepareMenu(false);
        }
    }

    /// <summary>
    /// Like OnBack, but unconditional, and it also pops the back-button stack itself.
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.backhome);
        countHint = Random.RandomRange(6, 9);
        BackButton.Instance.Back(false);
        Controller.Instance.PrepareMenu(false);
    }

    /// <summary>
    /// Finishes the current level with zero stars through the normal finish path.
    /// </summary>
    public void SkipLevel()
    {
        OnFinished(levelGenerator.selectedLevelMap);
    }
}
