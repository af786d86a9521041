/*
 * Runs the main menu screen. On start it sizes the camera and menu rect to the screen's aspect
 * ratio. It then switches the menu between normal, hardest, daily challenge and the active
 * seasonal event mode, slides titles, updates the three bottom buttons, changes music and scrolls
 * the level list to the current level. Every mode other than normal is entered only after an
 * internet check, with a message shown when offline. `SetUp` must run before any mode swap,
 * because it loads the per-mode `data` that `SetUpModeInfo` reads. `canSwapMode`,
 * `currentSelectedMode` and `chapterHeight` are shared by the swap methods, the scroll coroutines
 * and `Update`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Implements `OnBack` so the back button routes here once `Start` registers it, and `ICleanable`
/// through `Clean`.
/// </summary>
public class MenuController : MonoBehaviour, OnBack, ICleanable
{
    /// <summary>
    /// Assigned in `Awake`, so the last menu to awaken is the one other code reaches.
    /// </summary>
    public static MenuController Instance;
    /// <summary>
    /// The next level to play: one past the unlocked count, capped at the mode's total; recomputed
    /// by `SetUpModeInfo`.
    /// </summary>
    private int currentLevel = 1;
    [SerializeField]
    private Text totalMedalText;
    [SerializeField]
    private Text currentLevelText;
    [SerializeField]
    private Text playButtonText, leftButtonText, rightButtonText;
    [SerializeField] public LevelButtonManager levelButtonManager;
    private Transform _transform;
    [SerializeField]
    private Exit exit;
    [SerializeField]
    private upgradePanel upgradePanel;
    [SerializeField]
    private ConfirmPanel confirmPanel;
    [SerializeField] public Settings settings;
    [SerializeField] private ConnectionCheckUI connectionCheckUI;
    [SerializeField]
    private Rate rate;
    [SerializeField] private Transform menuHolderTransform;
    /// <summary>
    /// Entry for `currentLevel` in the selected mode, looked up by `SetUpModeInfo`.
    /// </summary>
    LevelData levelData;
    /// <summary>
    /// Per-mode level data indexed by the mode's integer value; filled by `SetUp` and null until
    /// then.
    /// </summary>
    Data[] data;
    [SerializeField] private Transform[] titles;
    [SerializeField]
    public Transform[] currentSelectedLevelButtons = new Transform[Controller.TOTAL_MODE];
    [SerializeField] private RectTransform rectTransform, titleTransform;
    [SerializeField] private GameObject title, premiumButton, noadButton, waitButton, comingSoonPanel, headerPanel;
    [SerializeField] private Transform eventButtonsHolder, buttonsHolder, giunTransform;
    [SerializeField]
    private Image backToTOpImage, toLevelImage, toBottomImage, backGroundImage;
    /// <summary>
    /// Zero-based chapter holding `currentLevel`; `Update` uses it to decide whether the
    /// jump-to-level button is highlighted.
    /// </summary>
    int currentChapter;
    /// <summary>
    /// Height of one chapter block in the scrolling list. Each mode sets its own value: 525 for
    /// normal, 225 for hardest, 600 for challenge and 300 for events. Both `Update` and the scroll
    /// coroutines read it.
    /// </summary>
    private float chapterHeight = 525f;
    public GameMode currentSelectedMode;
    [SerializeField] private Color[] buttonColors;
    [SerializeField] private Image leftButton, middleButton, rightButton;
    /// <summary>
    /// Eased toward the target colour each frame in normal mode, so chapter changes fade rather
    /// than jump.
    /// </summary>
    Color currentBackGroundColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Full and faded alpha for the three navigation buttons, swapped by `Update`.
    /// </summary>
    Color shown = new Color(1, 1, 1, 1);
    Color hiden = new Color(1, 1, 1, 0.2f);
    /// <summary>
    /// Starts at -1 so the first `Update` always differs from the computed chapter and calls
    /// `ShowChapter`.
    /// </summary>
    int current = -1;
    /// <summary>
    /// Cleared when a mode swap starts and set again only when `ShowTitle` finishes, so overlapping
    /// swaps cannot start mid-animation.
    /// </summary>
    bool canSwapMode = true;
    bool first = true;
    bool firstAppear = true;
    /// <summary>
    /// Menu rect height captured in `Start`, used as the scroll offset of chapter zero.
    /// </summary>
    float topHeight;
    /// <summary>
    /// The seasonal mode set by `SetActiveEvent`; the event button and the last branch of each
    /// button handler compare against it.
    /// </summary>
    public GameMode currentEvent;
    bool isConnected;
    /// <summary>
    /// True while a hardest or challenge connection check is pending, so repeated taps return early
    /// instead of starting more checks.
    /// </summary>
    private bool isSelectingMode;
    [SerializeField] private Canvas menuCanvas;
    bool didRate;
    private void Awake()
    {
        Instance = this;
        _transform = this.transform;
    }
    void Start()
    {
        // Registers this object so the back button calls `OnBack`.
        BackButton.Instance.SetUp(this);
        // Width over height, matched against known ratios within 0.02, first match wins. For
        // example 1080x1920 gives 0.5625, which matches 9/16 and yields size 5 and width 345. A
        // ratio matching none of the listed ratios falls to 5.3 and 380.
        float ratio = ((float)Screen.width) / ((float)Screen.height);

        Vector2 size = new Vector2(345f, rectTransform.sizeDelta.y);
        float orthorSize = 5f;
        if (Mathf.Abs(ratio - 9f / 16f) < 0.02f)
        {
            orthorSize = 5f;
            size.x = 345f;
        }
        else if (Mathf.Abs(ratio - 10f / 16f) < 0.02f)
        {
            orthorSize = 5f;
            size.x = 380f;
        }
        else if (Mathf.Abs(ratio - 8f / 16f) < 0.02f)
        {
            orthorSize = 6.1f;
            size.x = 315f;
        }
        else if (Mathf.Abs(ratio - 6f / 14f) < 0.02f)
        {
            orthorSize = 7f;
            size.x = 257f;
        }
        else if (Mathf.Abs(ratio - 6f / 13f) < 0.02f)
        {
            orthorSize = 6.5f;
            size.x = 277.1f;
        }
        else if (Mathf.Abs(ratio - 3f / 4) < 0.02f)
        {
            orthorSize = 5f;
            size.x = 450;
        }
        else
        {
            orthorSize = 5.3f;
            size.x = 380f;
        }

        // The matched branch's camera size and menu width are applied here; the rect's height
        // stays as it was.
        Camera.main.orthographicSize = orthorSize;
        rectTransform.sizeDelta = size;

        // Read after resizing; the height is unchanged because `size` kept the original y.
        topHeight = rectTransform.sizeDelta.y;
        // Restores the event chosen in an earlier session so the event button and theme match it.
        SetActiveEvent(PrefInfo.GetSelectedEvent());
    }
    /// <summary>
    /// Guard flag for `ExpandTitleRect`, never reset.
    /// </summary>
    bool check;
    /// <summary>
    /// Runs once. Later calls return early, so the children are not shifted another 25 units each
    /// time.
    /// </summary>
    public void ExpandTitleRect()
    {
        if (check)
        {
            return;
        }
        check = true;
        titleTransform.sizeDelta = new Vector2(titleTransform.sizeDelta.x, 500f);
        foreach (Transform child in titleTransform)
        {
            child.localPosition += new Vector3(0f, 25f);
        }
    }
    /// <summary>
    /// Only modes whose integer value is above `challenge` are accepted. The matching button is the
    /// child at the mode's integer value minus 3. Any exception is caught and ignored, so steps
    /// done before it stay applied.
    /// </summary>
    public void SetActiveEvent(GameMode eventMode)
    {
        if((int)eventMode <= (int)GameMode.challenge)
        {
            return;
        }
        try
        {
            currentEvent = eventMode;
            ThemeManager.Instance.SetEvent(currentEvent);
            // Hides every event button first, so only the selected one stays visible.
            foreach (Transform t in eventButtonsHolder)
            {
                t.gameObject.SetActive(false);
            }
            eventButtonsHolder.GetChild((int)eventMode - 3).gameObject.SetActive(true);
        }
        catch { }
    }
    /// <summary>
    /// Slides a title in from 400 units to the right, covering 30% of the remaining gap each frame.
    /// It needs about 17 frames to get within 1 unit (400 * 0.7^17 ≈ 0.9), then snaps. Setting
    /// `canSwapMode` at the end unlocks the next mode swap.
    /// </summary>
    IEnumerator ShowTitle(GameMode mode)
    {
        Transform title = titles[(int)mode];
        title.gameObject.SetActive(true);
        Vector3 defaultPos = title.localPosition;
        Vector3 from = defaultPos + new Vector3(400f, 0f);

        title.localPosition = from;


        while (title.localPosition.x > defaultPos.x + 1f)
        {
            title.localPosition = Vector3.Lerp(title.localPosition, defaultPos, 0.3f);
            yield return null;
        }
        canSwapMode = true;
        title.localPosition = defaultPos;
    }
    /// <summary>
    /// Slides the outgoing title 400 units left with the same 30% easing, then hides it.
    /// </summary>
    IEnumerator HideTitle(GameMode mode)
    {
        Transform title = titles[(int)mode];
        Vector3 defaultPos = title.localPosition;
        Vector3 to = defaultPos - new Vector3(400f, 0f);

        title.localPosition = defaultPos;

        while (title.localPosition.x > to.x + 1f)
        {
            title.localPosition = Vector3.Lerp(title.localPosition, to, 0.3f);
            yield return null;
        }
        // The position is restored after hiding, so a later `ShowTitle` measures its offset from
        // the original anchor.
        title.gameObject.active = false;
        title.localPosition = defaultPos;
    }

    public void BelowButton()
    {
        EventMode();
    }

    /// <summary>
    /// Each bottom button's target depends on the current mode and matches the labels written by
    /// `SetUpModeInfo`. In normal mode, left goes to hardest; in hardest mode, left goes to normal.
    /// In challenge and event modes, left goes to hardest.
    /// </summary>
    public void LeftButton()
    {
        if(currentSelectedMode.Equals(GameMode.normal))
        {
            HardestMode();
        }
        else if (currentSelectedMode.Equals(GameMode.hardest))
        {
            HotStart();
        }
        else if (currentSelectedMode.Equals(GameMode.challenge))
        {
            HardestMode();
        }
        else if (currentSelectedMode.Equals(currentEvent))
        {
            HardestMode();
        }
    }

    /// <summary>
    /// Reselects the current mode; event mode goes to normal instead. A same-mode request takes the
    /// swap method's else branch and scrolls to the current level.
    /// </summary>
    public void MiddleButton()
    {
        if (currentSelectedMode.Equals(GameMode.normal))
        {
            HotStart();
        }
        else if (currentSelectedMode.Equals(GameMode.hardest))
        {
            HardestMode();
        }
        else if (currentSelectedMode.Equals(GameMode.challenge))
        {
            DailyChallenge();
        }
        else if (currentSelectedMode.Equals(currentEvent))
        {
            HotStart();
        }
    }

    /// <summary>
    /// Goes to daily challenge from normal, hardest and event modes, and to normal from challenge
    /// mode.
    /// </summary>
    public void RightButton()
    {
        if (currentSelectedMode.Equals(GameMode.normal))
        {
            DailyChallenge();
        }
        else if (currentSelectedMode.Equals(GameMode.hardest))
        {
            DailyChallenge();
        }
        else if (currentSelectedMode.Equals(GameMode.challenge))
        {
            HotStart();
        }
        else if (currentSelectedMode.Equals(currentEvent))
        {
            DailyChallenge();
        }
    }

    /// <summary>
    /// Switching into the event needs a successful internet check; offline shows the connection
    /// message. If the event is already selected, `OpenEvent` just scrolls to the current level.
    /// </summary>
    public void EventMode()
    {
        if (!currentSelectedMode.Equals(currentEvent))
        {
            connectionCheckUI.Active();
            StartCoroutine(MasterControl.Instance.checkInternetConnection((isConnected) =>
            {
                connectionCheckUI.Close();
                if (isConnected)
                {
                    this.isConnected = isConnected;
                    OpenEvent();
                }
                else
                {
                    Controller.Instance.messagePanel.Connection();
                    Controller.Instance.messagePanel.Active();
                }
            }));
        }
        else
        {
            OpenEvent();
        }
    }

    /// <summary>
    /// The else branch also runs when a swap is still animating, so a tap mid-transition scrolls
    /// instead of switching.
    /// </summary>
    public void OpenEvent()
    {
        if (canSwapMode && !currentSelectedMode.Equals(currentEvent))
        {
            canSwapMode = false;
            levelButtonManager.SetHolder(currentEvent);
            comingSoonPanel.active = false;
            // Starts before `currentSelectedMode` is reassigned, so the outgoing title is hidden
            // and the new one shown.
            StartCoroutine(HideTitle(currentSelectedMode));
            currentSelectedMode = currentEvent;
            StartCoroutine(ShowTitle(currentSelectedMode));
            chapterHeight = 300f;
            SetUpModeInfo(currentEvent);
            comingSoonPanel.active = true;
            switch (currentEvent)
            {
                case GameMode.halloween:
                    SoundManager.Instance.ChangeMusic(SFX.halloweenTheme, 1f);
                    break;
                case GameMode.valentine:
                    SoundManager.Instance.ChangeMusic(SFX.valentineTheme, 0.45f);
                    break;
                case GameMode.christmas:
                    // The one-time present is recorded before it is granted, so it is given at
                    // most once per stored preferences.
                    if (PlayerPrefs.GetInt("DidReceiveChristMasPresent", 0) == 0)
                    {
                        PlayerPrefs.SetInt("DidReceiveChristMasPresent", 1);
                        Controller.Instance.presentBoxMenu.SetUp(1, 0);
                        HintManager.Instance.GetMoreHint(1);
                    }
                    SoundManager.Instance.ChangeMusic(SFX.jinglebell, 0.45f);
                    break;
            }
            // The pointer's index is the event's integer value; any failure here is only logged
            // and the swap still completes.
            try
            {
                HandPointer.Instance.SetPos(currentSelectedLevelButtons[(int)currentEvent], currentEvent);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
        else
        {
            ToCurrent();
        }
    }

    /// <summary>
    /// Daily challenge also refreshes remote data after a successful connection check, before
    /// opening.
    /// </summary>
    public void DailyChallenge()
    {
        if (isSelectingMode)
        {
            return;
        }

        if (!currentSelectedMode.Equals(GameMode.challenge))
        {
            connectionCheckUI.Active();
            isSelectingMode = true;
            StartCoroutine(MasterControl.Instance.checkInternetConnection((isConnected) =>
            {
                isSelectingMode = false;
                connectionCheckUI.Close();
                if (isConnected)
                {
                    this.isConnected = isConnected;
                    FireBaseManager.Instance.FetchData();
                    OpenDailyChallenge();
                }
                else
                {
                    Controller.Instance.messagePanel.Connection();
                    Controller.Instance.messagePanel.Active();
                }
            }));
        }
        else
        {
            OpenDailyChallenge();
        }
    }

    /// <summary>
    /// Runs the shared swap sequence for the challenge mode. The daily manager is set up only if
    /// not yet initialised. The press is logged whether the mode switched or the list only
    /// scrolled.
    /// </summary>
    void OpenDailyChallenge()
    {
        if (canSwapMode && !currentSelectedMode.Equals(GameMode.challenge))
        {
            canSwapMode = false;
            levelButtonManager.SetHolder(GameMode.challenge);
            levelButtonManager.RefreshChapterLockPanels();
            comingSoonPanel.active = false;
            StartCoroutine(HideTitle(currentSelectedMode));
            currentSelectedMode = GameMode.challenge;
            StartCoroutine(ShowTitle(currentSelectedMode));
            chapterHeight = 600f;
            HandPointer.Instance.SetPos(currentSelectedLevelButtons[2], GameMode.challenge);
            SetUpModeInfo(GameMode.challenge);
            comingSoonPanel.active = true;

            SoundManager.Instance.ChangeMusic(SFX.theme, 0.2f);
            if (!Controller.Instance.dailyChallengeManager.isInit)
            {
                Controller.Instance.dailyChallengeManager.SetUp();
            }
        }
        else
        {
            ToCurrent();
        }
        FireBaseManager.Instance.LogPressDailyChallenge();
    }
    /// <summary>
    /// Same swap sequence as the challenge mode with the hardest layout; the press is logged in
    /// both branches.
    /// </summary>
    void OpenHardestMode()
    {
        if (canSwapMode && !currentSelectedMode.Equals(GameMode.hardest))
        {
            canSwapMode = false;
            levelButtonManager.SetHolder(GameMode.hardest);
            levelButtonManager.RefreshChapterLockPanels();
            comingSoonPanel.active = false;
            StartCoroutine(HideTitle(currentSelectedMode));
            currentSelectedMode = GameMode.hardest;
            StartCoroutine(ShowTitle(currentSelectedMode));
            chapterHeight = 225f;
            HandPointer.Instance.SetPos(currentSelectedLevelButtons[1], GameMode.hardest);
            SetUpModeInfo(GameMode.hardest);
            comingSoonPanel.active = true;
            SoundManager.Instance.ChangeMusic(SFX.theme, 0.2f);
        }
        else
        {
            ToCurrent();
        }
        FireBaseManager.Instance.LogPressHardestMode();
    }
    /// <summary>
    /// On regaining focus in any mode but normal, connection is rechecked. Offline shows the
    /// message and falls back to normal through `HotStart`; if a swap is mid-animation, `HotStart`
    /// only scrolls.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if(focus && !currentSelectedMode.Equals(GameMode.normal))
        {
            StartCoroutine(MasterControl.Instance.checkInternetConnection((isConnected) =>
            {
                if (isConnected)
                {
                    this.isConnected = isConnected;
                }
                else
                {
                    Controller.Instance.messagePanel.Connection();
                    Controller.Instance.messagePanel.Active();
                    HotStart();
                }
            }));
        }
    }

    /// <summary>
    /// Same guarded connection check as `DailyChallenge`, leading to `OpenHardestMode`.
    /// </summary>
    public void HardestMode()
    {
        if (isSelectingMode)
        {
            return;
        }

        if (!currentSelectedMode.Equals(GameMode.hardest))
        {
            isSelectingMode = true;
            connectionCheckUI.Active();
            StartCoroutine(MasterControl.Instance.checkInternetConnection((isConnected) =>
            {
                isSelectingMode = false;
                connectionCheckUI.Close();

                if (isConnected)
                {
                    this.isConnected = isConnected;
                    FireBaseManager.Instance.FetchData();
                    OpenHardestMode();
                }
                else
                {
                    Controller.Instance.messagePanel.Connection();
                    Controller.Instance.messagePanel.Active();
                }
            }));
        }
        else
        {
            OpenHardestMode();
        }
    }


    /// <summary>
    /// Switches to normal mode with no connection check, so the normal level list is reachable
    /// offline.
    /// </summary>
    public void HotStart()
    {
        if (canSwapMode && !currentSelectedMode.Equals(GameMode.normal))
        {
            canSwapMode = false;
            comingSoonPanel.active = false;
            StartCoroutine(HideTitle(currentSelectedMode));
            currentSelectedMode = GameMode.normal;
            StartCoroutine(ShowTitle(currentSelectedMode));
            chapterHeight = 525f;
            HandPointer.Instance.SetPos(currentSelectedLevelButtons[0], GameMode.normal);
            levelButtonManager.SetHolder(GameMode.normal);
            SetUpModeInfo(GameMode.normal);
            comingSoonPanel.active = true;
            SoundManager.Instance.ChangeMusic(SFX.theme, 0.2f);
        }
        else
        {
            ToCurrent();
        }
    }

    /// <summary>
    /// Unparseable input leaves `v` at 0. The panel opens only for a version above the installed
    /// code that has not been reminded before. For example, "57" against installed code 55 opens
    /// the panel once; the next "57" is skipped because it was recorded.
    /// </summary>
    public void CheckForUpdate(string version)
    {
        int v = 0;
        try
        {
            v = int.Parse(version);
        }
        catch { }
        if (!PrefInfo.GetRemindUpdate(v) && (v > Controller.GetVersionCode()))
        {
            upgradePanel.SetUp(v);
            upgradePanel.Active();
            PrefInfo.SetRemindUpdate(v);
        }
    }

    /// <summary>
    /// Logs the press and hides the wait button.
    /// </summary>
    public void LogWaiting()
    {
        FireBaseManager.Instance.LogWaiting();
        waitButton.active = false;
    }

    /// <summary>
    /// Recomputes level numbers, button colours, labels and counters for a mode. For example, with
    /// 24 unlocked and 12 per chapter, `currentLevel` is 25 and `currentChapter` is (25-1)/12 = 2.
    /// When all 100 of 100 are unlocked, 101 is capped to 100.
    /// </summary>
    public void SetUpModeInfo(GameMode mode)
    {
        ThemeManager.Instance.ChangeTheme(mode);

        currentLevel = PrefInfo.GetTotalUnlockedLevel(mode) + 1;
        // The raw unlocked count, used for the counter text, unlike the capped `currentLevel`.
        int t = PrefInfo.GetTotalUnlockedLevel(mode);


        if (currentLevel > Controller.GetTotalLevel(mode))
        {
            currentLevel = Controller.GetTotalLevel(mode);
        }
        currentChapter = (currentLevel - 1) / Controller.GetTotalLevelPerChapter(mode);

        // Reads `data`, so `SetUp` must have loaded it first.
        levelData = data[(int)mode].Get(currentLevel);
        // Colours rotate so the middle button carries the current mode's colour: index 0 in
        // normal, 1 in hardest, 2 in challenge. Event mode reuses the normal layout.
        if (mode.Equals(GameMode.normal))
        {
            middleButton.color = buttonColors[0];
            leftButton.color = buttonColors[1];
            rightButton.color = buttonColors[2];
            playButtonText.text = "PLAY\n<size=10><color=#D72020>(Level " + currentLevel + ")</color></size>";
            leftButtonText.text = "HARDEST\n<size=10>MODE</size>";
            rightButtonText.text = "daily\n<size=11>challenge</size>";
        }
        else if (mode.Equals(GameMode.hardest))
        {
            middleButton.color = buttonColors[1];
            leftButton.color = buttonColors[0];
            rightButton.color = buttonColors[2];
            leftButtonText.text = "NORMAL\n<size=10>MODE</size>";
            playButtonText.text = "PLAY\n<size=10><color=#FFFFFF>(Level " + currentLevel + ")</color></size>";
            rightButtonText.text = "daily\n<size=11>challenge</size>";

        }
        else if (mode.Equals(GameMode.challenge))
        {

            middleButton.color = buttonColors[2];
            leftButton.color = buttonColors[1];
            rightButton.color = buttonColors[0];
            leftButtonText.text = "HARDEST\n<size=10>MODE</size>";
            // In challenge mode the same number is labelled as a day.
            playButtonText.text = "PLAY\n<size=10><color=#FFFFFF>(Day " + currentLevel + ")</color></size>";
            rightButtonText.text = "NORMAL\n<size=10>MODE</size>"; ;

        }
        else if (mode.Equals(currentEvent))
        {
            middleButton.color = buttonColors[0];
            leftButton.color = buttonColors[1];
            rightButton.color = buttonColors[2];
            playButtonText.text = "PLAY\n<size=10><color=#D72020>Normal mode</color></size>";
            leftButtonText.text = "HARDEST\n<size=10>MODE</size>";
            rightButtonText.text = "daily\n<size=11>challenge</size>";
        }


        levelButtonManager.SetUp(data);
        totalMedalText.text = PrefInfo.GetTotalStar(mode).ToString();
        currentLevelText.text = "";

        // The wait button appears only in normal mode once every level is unlocked.
        if (mode.Equals(GameMode.normal))
        {
            if (PrefInfo.GetTotalUnlockedLevel(mode) == Controller.GetTotalLevel(mode))
            {
                waitButton.active = true;
            }
            else
            {
                waitButton.active = false;
            }
        }
        else
        {
            waitButton.active = false;
        }
        // Pads the unlocked count to three digits with grey leading zeros. For example, 0 shows
        // grey "000", 7 shows grey "00" then "7", and 42 shows grey "0" then "42". 100 or more
        // gets no padding.
        if (t == 0)
        {
            currentLevelText.text += "<color=#C0C0C0>000</color>";
            currentLevelText.text += "/" + Controller.GetTotalLevel(mode);
        }
        else
        {
            if (t < 10)
            {
                currentLevelText.text += "<color=#C0C0C0>00</color>";
            }
            else if (t < 100)
            {
                currentLevelText.text += "<color=#C0C0C0>0</color>";
            }
            currentLevelText.text += t + "/" + Controller.GetTotalLevel(mode);
        }
        // Uses `currentSelectedMode` rather than `mode`; every swap method assigns it before
        // calling, so both agree.
        levelButtonManager.RefreshButtons(currentSelectedMode);
    }

    /// <summary>
    /// Entry point when the menu is opened. `Clean` resets the ad buttons and closing flag. Data is
    /// then loaded before `SetUpModeInfo` reads it, and the saved mode is redrawn.
    /// </summary>
    public void SetUp()
    {
        Clean();
        data = DataLoader.Instance.Load();
        SetUpModeInfo(currentSelectedMode);

        // These saved modes need a connection; offline shows the message and falls back to normal.
        if (currentSelectedMode.Equals(GameMode.hardest) || currentSelectedMode.Equals(GameMode.halloween)
            || currentSelectedMode.Equals(GameMode.challenge) || currentSelectedMode.Equals(GameMode.valentine)
            || currentSelectedMode.Equals(GameMode.christmas))
        {
            StartCoroutine(MasterControl.Instance.checkInternetConnection((isConnected) =>
            {
                if (isConnected)
                {
                    this.isConnected = isConnected;
                }
                else
                {
                    Controller.Instance.messagePanel.Connection();
                    Controller.Instance.messagePanel.Active();
                    HotStart();
                }
            }));
        }
        HandPointer.Instance.SetPos(currentSelectedLevelButtons[(int)currentSelectedMode], currentSelectedMode);
        // Native ads start once, only when ads are on, using the stored key or a fixed default.
        if (PrefInfo.IsUsingAd() && (!NativeAdsManager.Instance.isInit))
        {
            NativeAdsManager.Instance.SetUp(PlayerPrefs.GetString("LastNativeAd_Key", "com.taldetia.drawhere"));
        }
    }

    /// <summary>
    /// Maps the list's scroll offset to a chapter index and shows that chapter only when the index
    /// changes. For example, with `topHeight` 500, `chapterHeight` 525 and y 1200, (1700/525)
    /// truncates to 3, minus 1 gives chapter 2.
    /// </summary>
    void Update()
    {
        float y = menuHolderTransform.localPosition.y;
        int c = (int)((y + topHeight) / chapterHeight) - 1;
        if (current != c)
        {
            current = c;
            levelButtonManager.ShowChapter(current, (int)currentSelectedMode);
        }
        // Back-to-top is highlighted once the list has scrolled past 400.
        if (y > 400f)
        {
            backToTOpImage.color = shown;
        }
        else
        {
            backToTOpImage.color = hiden;
        }
        // Jump-to-level is highlighted when the scroll is more than 200 away from the current
        // chapter's offset.
        if (y < topHeight + (currentChapter * chapterHeight - 200f) || y > topHeight + (currentChapter * chapterHeight + 200f))
        {
            toLevelImage.color = shown;
        }
        else
        {
            toLevelImage.color = hiden;
        }

        // Jump-to-bottom stays highlighted until the scroll comes within 200 of the last chapter's
        // offset.
        if (y < topHeight + ((Controller.GetTotalChapter(currentSelectedMode)-1) * chapterHeight - 200f))
        {
            toBottomImage.color = shown;
        }
        else
        {
            toBottomImage.color = hiden;
        }
        // Background updates pause while `HideMenu` runs.
        if (!isClosing)
        {
            try
            {
                if (currentSelectedMode.Equals(GameMode.normal))
                {
                    // Normal mode indexes the colour list by the visible chapter and eases 5% per
                    // frame. An out-of-range index throws, and the catch uses entry 0. A mode with
                    // no branch here, such as christmas, keeps its last colour.
                    currentBackGroundColor = Color.Lerp(currentBackGroundColor, Controller.Instance.backGroundColors[c], 0.05f);
                }
                else if (currentSelectedMode.Equals(GameMode.hardest))
                {
                    currentBackGroundColor = Controller.Instance.backGroundColors[Controller.hardestModeID];
                }
                else if (currentSelectedMode.Equals(GameMode.challenge))
                {
                    currentBackGroundColor = Controller.Instance.backGroundColors[Controller.dailyModeID];
                }
                else if (currentSelectedMode.Equals(GameMode.halloween))
                {
                    currentBackGroundColor = Controller.Instance.backGroundColors[Controller.halloweenModeID];
                }
                else if (currentSelectedMode.Equals(GameMode.valentine))
                {
                    currentBackGroundColor = Controller.Instance.backGroundColors[Controller.valentineId];
                }
            }
            catch
            {
                currentBackGroundColor = Controller.Instance.backGroundColors[0];
            }
            backGroundImage.color = currentBackGroundColor;
        }
    }

    public void BackToTop()
    {
        FireBaseManager.Instance.LogTopPress();
        StartCoroutine(ToTop());
    }
    public void GoToBottom()
    {
        FireBaseManager.Instance.LogBottomPress();
        StartCoroutine(ToBottom());
    }
    public void ToCurrent()
    {
        FireBaseManager.Instance.LogToCurrentPress();
        StartCoroutine(ToCurrentLevel());
    }
    /// <summary>
    /// Any held mouse or touch press cancels the scroll, so the user can take over.
    /// </summary>
    IEnumerator ToTop()
    {
        while (menuHolderTransform.localPosition.y > 1f)
        {
            if (Input.GetMouseButton(0))
            {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, Vector3.zero, 0.3f);
            yield return null;
        }
        menuHolderTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Target chapter is unlocked/perChapter + 1, clamped to 1..totalChapters, placed at 420 +
    /// chapterHeight*(c-1). For example, 30 unlocked with 12 per chapter in normal mode gives c = 3
    /// and target 420 + 1050 = 1470.
    /// </summary>
    IEnumerator ToCurrentLevel()
    {
        int c = Mathf.Clamp(PrefInfo.GetTotalUnlockedLevel(currentSelectedMode) / Controller.GetTotalLevelPerChapter(currentSelectedMode) + 1, 1, Controller.GetTotalChapter(currentSelectedMode));
        float to = 420f + chapterHeight * (c - 1);

        Vector3 toPos = new Vector3(menuHolderTransform.localPosition.x, to);
        while (Mathf.Abs(menuHolderTransform.localPosition.y - to) > 1)
        {
            if (Input.GetMouseButton(0))
            {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, toPos, 0.2f);
            yield return null;
        }
        menuHolderTransform.localPosition = toPos;
    }

    /// <summary>
    /// Targets the last chapter with slower 15% easing; a press cancels it as in `ToTop`.
    /// </summary>
    IEnumerator ToBottom()
    {
        int c = Controller.GetTotalChapter(currentSelectedMode);
        float to = 420f + chapterHeight * (c - 1);

        Vector3 toPos = new Vector3(menuHolderTransform.localPosition.x, to);
        while (Mathf.Abs(menuHolderTransform.localPosition.y - to) > 1)
        {
            if (Input.GetMouseButton(0))
            {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, toPos, 0.15f);
            yield return null;
        }
        menuHolderTransform.localPosition = toPos;
    }

    /// <summary>
    /// Shows the no-ads and premium buttons only while ads are in use, and clears the closing flag.
    /// </summary>
    public void Clean()
    {
        if (!PrefInfo.IsUsingAd())
        {
            noadButton.SetActive(false);
            premiumButton.SetActive(false);
        }
        else
        {
            noadButton.SetActive(true);
            premiumButton.SetActive(true);
        }
        isClosing = false;
    }

    /// <summary>
    /// True from `Hide` until `HideMenu` finishes; `Clean` also clears it.
    /// </summary>
    bool isClosing;
    /// <summary>
    /// Only an active menu starts the slide out, since a coroutine needs an active object.
    /// </summary>
    public void Hide()
    {
        if (gameObject.active)
        {
            isClosing = true;
            StartCoroutine(HideMenu());
        }
    }

    public void Show()
    {
        Active();
        StartCoroutine(ShowMenu());
    }

    /// <summary>
    /// Eases toward x = -550 and stops within 50, so it ends at -500. That matches where `ShowMenu`
    /// starts its slide, then the object is deactivated.
    /// </summary>
    IEnumerator HideMenu()
    {
        Vector2 from = Vector2.zero;
        Vector2 to = new Vector2(-(550), 0f);
        while (_transform.localPosition.x > to.x + 50f)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }
        _transform.localPosition = new Vector3(to.x + 50f, 0f);
        Deactive();
        isClosing = false;
    }

    /// <summary>
    /// The first appearance waits 2 seconds without sliding and then refreshes remote data. Later
    /// appearances slide from -500 toward 50 and stop within 50. Both paths end snapped at x = 0
    /// with the title shown.
    /// </summary>
    IEnumerator ShowMenu()
    {
        Vector2 from = new Vector2(-500f, 0f);
        Vector2 to = new Vector2(50f, 0f);

        if (firstAppear)
        {
            yield return new WaitForSeconds(2f);
            firstAppear = false;
            try
            {
                FireBaseManager.Instance.FetchData();
            }
            catch (Exception e) { Debug.Log(e.ToString()); }
        }
        else
        {
            _transform.localPosition = from;
            while (_transform.localPosition.x < to.x - 50f)
            {
                _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
                yield return null;
            }
        }
        _transform.localPosition = new Vector3(to.x - 50f, 0f);
        title.active = true;
    }

    /// <summary>
    /// Enables the object before its canvas; `Deactive` reverses the order.
    /// </summary>
    public void Active()
    {
        gameObject.SetActive(true);
        menuCanvas.enabled = true;
    }

    public void Deactive()
    {
        menuCanvas.enabled = false;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Re-enables back presses and opens the exit dialog instead of leaving directly.
    /// </summary>
    public void OnBack()
    {
        BackButton.Instance.canPress = true;
        exit.Active();
    }

    public void Premium()
    {
        FireBaseManager.Instance.LogPressPremium();
    }

    /// <summary>
    /// A connection check runs before the purchase call.
    /// </summary>
    public void RemoveAds()
    {
        MasterControl.Instance.CheckConnection();
        MasterControl.Instance.BuyNoAds();
    }

    /// <summary>
    /// A connection check runs before the leaderboard is opened.
    /// </summary>
    public void ShowLeaderBoard()
    {
        MasterControl.Instance.CheckConnection();
        MasterControl.Instance.ShowLeaderBoard();
    }
}
