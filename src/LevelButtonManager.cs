/*
 * Builds and drives the level-selection lists for every game mode. InitButtons runs once and walks
 * the pre-placed children of each mode's holder in order. It positions chapter headers, level
 * buttons and, for the hardest mode, chapter lock panels, links each button to the next, and
 * records each holder's height. SetUp then feeds level data to every button, SetHolder slides
 * between mode holders and resizes the content rect, and ShowChapter keeps only chapters near the
 * requested one visible. Button taps come back through OnSelected, which hands the level to
 * Controller to start play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

public class LevelButtonManager : MonoBehaviour, ICleanable, IOnButtonSelected
{
    [SerializeField] GameObject levelButtonPrefab;
    [SerializeField] GameObject chapterPrefab;
    [SerializeField] GameObject levelHardestButtonPrefab;
    [SerializeField] GameObject levelDailyButtonPrefab;
    [SerializeField] GameObject chapterLockPanelPrefab;
    [SerializeField] GameObject themedLevelButtonPrefab;

    /// <summary>
    /// The outer index is the mode number and the inner list holds that mode's buttons in level
    /// order, so buttons[mode][level-1] is the button for a level.
    /// </summary>
    [SerializeField] public List<List<LevelButton>> buttons;
    public List<ChapterLockPanel> chapterLockPanels;
    [SerializeField] public List<List<ChapterInfo>> chapters;

    [SerializeField] Transform[] holders;
    [SerializeField] RectTransform _transform;

    [SerializeField] Data[] data;
    [SerializeField] LevelData lastSelectedLevel;
    GameMode currentGameMode;
    /// <summary>
    /// Per-mode height worked out by each Init method's layout; the content rect uses it plus 50.
    /// </summary>
    float[] modeHolderHeight;

    int totalMode;

    bool isInit;

    void InitButtons()
    {
        // Guard so that repeated SetUp calls reuse the same buttons instead of re-reading holders
        // and appending duplicates to the lists.
        if (isInit) return;
        isInit = true;

        totalMode = Controller.TOTAL_MODE;

        buttons = new List<List<LevelButton>>();
        chapterLockPanels = new List<ChapterLockPanel>();
        chapters = new List<List<ChapterInfo>>();

        // One empty list per mode must exist before any Init method runs, since each takes its
        // lists by mode index.
        for (int i = 0; i < totalMode; i++)
        {
            buttons.Add(new List<LevelButton>());
            chapters.Add(new List<ChapterInfo>());
        }

        modeHolderHeight = new float[totalMode];

        InitNormalMode();
        InitHardestMode();
        InitDailyChallengeMode();
        InitHalloweenMode();
        InitChristmasMode();
        InitValentineMode();

        // Only the normal-mode holder stays visible at start, matching the currentGameMode set
        // below.
        holders[0].gameObject.SetActive(true);
        for (int i = 1; i < totalMode; i++)
        {
            holders[i].gameObject.SetActive(false);
        }

        currentGameMode = GameMode.normal;
        _transform.sizeDelta = new Vector2(170f, Mathf.Abs(modeHolderHeight[(int)currentGameMode]) + 50);

        ShowChapter(0, (int)currentGameMode);
    }

    void InitNormalMode()
    {
        Transform holder = holders[0];

        float _x = -4.1f;
        float _y = 0f;
        int totalChapter = Controller.GetTotalChapter(GameMode.normal);
        int totalColumn = 4;
        // Integer division: each chapter gets totalRow times four buttons, so 12 levels per
        // chapter give 3 rows.
        int totalRow = Controller.GetTotalLevelPerChapter(GameMode.normal) / totalColumn;

        RectTransform holderTransform = holder.GetComponent<RectTransform>();
        
        var chapters = this.chapters[0];
        var buttons = this.buttons[0];

        int index = 0;
        for (int chapter = 0; chapter < totalChapter; chapter++)
        {
            // Children must come in the order header, then that chapter's buttons, because index
            // walks them in that order. A holder with fewer children than the layout needs throws
            // here.
            GameObject chapterButton = holder.GetChild(index++).gameObject;

            _x = 0f;
            chapterButton.transform.localPosition = new Vector3(_x, _y);

            ChapterInfo chapterInfo = chapterButton.GetComponent<ChapterInfo>();
            chapterInfo.SetUp(chapter + 1, Controller.Instance.themeMaterials[chapter].color, GameMode.normal);
            chapters.Add(chapterInfo);

            // Buttons start 45 below the header. Rows are 60 apart and columns are 60 wide,
            // starting from x -4.4.
            _y -= 45f;

            for (int r = 0; r < totalRow; r++)
            {
                _x = -4.4f;
                
                for (int c = 0; c < totalColumn; c++)
                {
                    GameObject levelButton = holder.GetChild(index++).gameObject;
                    levelButton.transform.localPosition = new Vector3(_x, _y);

                    LevelButton level = levelButton.GetComponent<LevelButton>();

                    chapterInfo.levels.Add(level);

                    // Chains each button to the one laid out before it, across chapter boundaries,
                    // so next runs through the mode's levels in order.
                    if (buttons.Count > 0) { buttons[buttons.Count - 1].next = level; }

                    buttons.Add(level);

                    // Buttons start hidden; ShowChapter and SetUp decide which ones appear.
                    level.Deactive();

                    _x += 60;

                    // Stops at the mode's total level count, even mid-row. The same test repeats
                    // at row and chapter level to leave all three loops.
                    if (buttons.Count >= Controller.GetTotalLevel(GameMode.normal)) break;
                }

                if (buttons.Count >= Controller.GetTotalLevel(GameMode.normal)) break;

                _y -= 60;
            }

            _y -= 60;

            if (buttons.Count >= Controller.GetTotalLevel(GameMode.normal)) break;
        }

        // Worked trace for a final chapter of two full rows: the header is at y 0 and the rows at
        // -45 and -105. The row break skips the row step, the chapter step leaves _y at -165, and
        // the height is 175.
        modeHolderHeight[(int)GameMode.normal] = Mathf.Abs(_y) + 10;
    }

    void InitHardestMode()
    {
        Transform holder = holders[1];

        float _x = -4.1f;
        float _y = 0f;
        int totalChapter = Controller.GetTotalChapter(GameMode.hardest);
        int totalColumn = 3;
        // Hardest mode uses three columns, 80 apart.
        int totalRow = Controller.GetTotalLevelPerChapter(GameMode.hardest) / totalColumn;

        RectTransform holderTransform = holder.GetComponent<RectTransform>();
        
        var chapters = this.chapters[1];
        var buttons = this.buttons[1];

        int index = 0;
        for (int chapter = 0; chapter < totalChapter; chapter++)
        {
            _x = 0f;

            Transform chapterButton = holder.GetChild(index++);
            chapterButton.localPosition = new Vector3(_x, _y);

            ChapterInfo chapterInfo = chapterButton.GetComponent<ChapterInfo>();
            chapterInfo.SetUp(chapter + 1, Controller.Instance.GetThemeColor(GameMode.hardest), GameMode.hardest);
            chapters.Add(chapterInfo);

            // Remembers the header's y so the chapter's lock panel is placed over the header
            // rather than after the buttons.
            float chapterLockPanelY = _y;
            _x = 0f;
            _y -= 45f;

            for (int r = 0; r < totalRow; r++)
            {
                _x = -4.4f;

                for (int c = 0; c < totalColumn; c++)
                {
                   
                    Transform levelButton = holder.GetChild(index++);
                    levelButton.localPosition = new Vector3(_x, _y);

                    LevelButton level = levelButton.GetComponent<LevelButton>();

                    chapterInfo.levels.Add(level);

                    if (buttons.Count > 0) { buttons[buttons.Count - 1].next = level; }

                    buttons.Add(level);

                    level.Deactive();

                    _x += 80;

                    if (buttons.Count >= Controller.GetTotalLevel(GameMode.hardest)) break;
                }

                if (buttons.Count >= Controller.GetTotalLevel(GameMode.hardest)) break;

                _y -= 60f;
            }

            _x = 0f;
            // The lock panel is the child right after the chapter's last button, so the hardest
            // holder's order is header, buttons, lock panel for each chapter.
            Transform chapterLockObj = holder.GetChild(index++);
            chapterLockObj.localPosition = new Vector3(_x, chapterLockPanelY);

            ChapterLockPanel chapterLockPanel = chapterLockObj.GetComponent<ChapterLockPanel>();
            // Passes the zero-based chapter index, while ChapterInfo above gets chapter + 1.
            chapterLockPanel.SetUp(chapter, GameMode.hardest);
            chapterLockPanels.Add(chapterLockPanel);
            

            _y -= 60f;
            
            if (buttons.Count >= Controller.GetTotalLevel(GameMode.hardest)) break;
        }

        modeHolderHeight[(int)GameMode.hardest] = Mathf.Abs(_y) + 10;
    }
    
    void InitDailyChallengeMode()
    {
        Transform holder = holders[2];

        float _x = 0f;
        float _y = 0f;
        int totalChapter = Controller.GetTotalChapter(GameMode.challenge);
        int totalColumn = 2;
        int totalRow = Controller.GetTotalLevelPerChapter(GameMode.challenge) / totalColumn;

        RectTransform holderTransform = holder.GetComponent<RectTransform>();
        
        var chapters = this.chapters[2];
        var buttons = this.buttons[2];

        int index = 0;
        for (int chapter = 0; chapter < totalChapter; chapter++)
        {
            GameObject chapterButton = holder.GetChild(index++).gameObject;

            _x = 0f;
            chapterButton.transform.localPosition = new Vector3(_x, _y);
            
            ChapterInfo chapterInfo = chapterButton.GetComponent<ChapterInfo>();
            chapterInfo.SetUp(chapter + 1, Controller.Instance.GetThemeColor(GameMode.challenge), GameMode.challenge);
            // Among these layouts, only challenge-mode chapters get Notify.
            chapterInfo.Notify();
            chapters.Add(chapterInfo);

            _y -= 45f;

            for (int r = 0; r < totalRow; r++)
            {
                // Two columns start at x 12.4 and sit 143.5 apart; rows here are 75 apart instead
                // of 60.
                _x = 12.4f;
                
                for (int c = 0; c < totalColumn; c++)
                {
                    GameObject levelButton = holder.GetChild(index++).gameObject;
                    levelButton.transform.localPosition = new Vector3(_x, _y);

                    LevelButton level = levelButton.GetComponent<LevelButton>();

                    chapterInfo.levels.Add(level);

                    if (buttons.Count > 0) { buttons[buttons.Count - 1].next = level; }

                    buttons.Add(level);

                    level.Deactive();

                    _x += 143.5f;

                    if (buttons.Count >= Controller.GetTotalLevel(GameMode.challenge)) break;
                }

                if (buttons.Count >= Controller.GetTotalLevel(GameMode.challenge)) break;

                _y -= 75;
            }

            _y -= 60;

            if (buttons.Count >= Controller.GetTotalLevel(GameMode.challenge)) break;
        }

        modeHolderHeight[(int)GameMode.challenge] = Mathf.Abs(_y) + 10;
    }

    void InitHalloweenMode()
    {
        Transform holder = holders[3];

        float _x = -4.1f;
        float _y = 0f;
        int totalChapter = Controller.GetTotalChapter(GameMode.halloween);
        int totalColumn = 4;
        int totalRow = Controller.GetTotalLevelPerChapter(GameMode.halloween) / totalColumn;

        RectTransform holderTransform = holder.GetComponent<RectTransform>();

        var chapters = this.chapters[3];
        var buttons = this.buttons[3];

        int index = 0;
        for (int chapter = 0; chapter < totalChapter; chapter++)
        {
            GameObject chapterButton = holder.GetChild(index++).gameObject;

            _x = 0f;
            chapterButton.transform.localPosition = new Vector3(_x, _y);

            ChapterInfo chapterInfo = chapterButton.GetComponent<ChapterInfo>();
            chapterInfo.SetUp(chapter + 1, Controller.Instance.GetThemeColor(GameMode.halloween), GameMode.halloween);
            chapters.Add(chapterInfo);

            _y -= 45f;

            for (int r = 0; r < totalRow; r++)
            {
                _x = -4.4f;

                for (int c = 0; c < totalColumn; c++)
                {
                    GameObject levelButton = holder.GetChild(index++).gameObject;
                    levelButton.transform.localPosition = new Vector3(_x, _y);

                    LevelButton level = levelButton.GetComponent<LevelButton>();

                    chapterInfo.levels.Add(level);

                    if (buttons.Count > 0) { buttons[buttons.Count - 1].next = level; }

                    buttons.Add(level);

                    level.Deactive();

                    _x += 60;

                    if (buttons.Count >= Controller.GetTotalLevel(GameMode.halloween)) break;
                }

                if (buttons.Count >= Controller.GetTotalLevel(GameMode.halloween)) break;
                
                _y -= 60;
            }

            _y -= 60;

            if (buttons.Count >= Controller.GetTotalLevel(GameMode.halloween)) break;
        }

        modeHolderHeight[(int)GameMode.halloween] = Mathf.Abs(_y) + 10;
    }

    void InitChristmasMode()
    {
        // Uses holder, chapter and button slot 5 literally, while the height is stored under
        // (int)GameMode.christmas, so that value must be 5 for the two to match. Valentine
        // likewise relies on slot 6.
        Transform holder = holders[5];

        float _x = -4.1f;
        float _y = 0f;
        int totalChapter = Controller.GetTotalChapter(GameMode.christmas);
        int totalColumn = 4;
        int totalRow = Controller.GetTotalLevelPerChapter(GameMode.christmas) / totalColumn;

        RectTransform holderTransform = holder.GetComponent<RectTransform>();

        var chapters = this.chapters[5];
        var buttons = this.buttons[5];

        int index = 0;
        for (int chapter = 0; chapter < totalChapter; chapter++)
        {
            GameObject chapterButton = holder.GetChild(index++).gameObject;

            _x = 0f;
            chapterButton.transform.localPosition = new Vector3(_x, _y);

            ChapterInfo chapterInfo = chapterButton.GetComponent<ChapterInfo>();
            chapterInfo.SetUp(chapter + 1, Controller.Instance.GetThemeColor(GameMode.christmas), GameMode.christmas);
            chapters.Add(chapterInfo);

            _y -= 45f;

            for (int r = 0; r < totalRow; r++)
            {
                _x = -4.4f;

                for (int c = 0; c < totalColumn; c++)
                {
                    GameObject levelButton = holder.GetChild(index++).gameObject;
                    levelButton.transform.localPosition = new Vector3(_x, _y);

                    LevelButton level = levelButton.GetComponent<LevelButton>();

                    chapterInfo.levels.Add(level);

                    if (buttons.Count > 0) { buttons[buttons.Count - 1].next = level; }

                    buttons.Add(level);

                    level.Deactive();

                    _x += 60;

                    if (buttons.Count >= Controller.GetTotalLevel(GameMode.christmas)) break;
                }

                if (buttons.Count >= Controller.GetTotalLevel(GameMode.christmas)) break;

                _y -= 60;
            }

            _y -= 60;

            if (buttons.Count >= Controller.GetTotalLevel(GameMode.christmas)) break;
        }

        modeHolderHeight[(int)GameMode.christmas] = Mathf.Abs(_y) + 10;
    }
    void InitValentineMode()
    {
        Transform holder = holders[6];

        float _x = -4.1f;
        float _y = 0f;
        int totalChapter = Controller.GetTotalChapter(GameMode.valentine);
        int totalColumn = 4;
        int totalRow = Controller.GetTotalLevelPerChapter(GameMode.valentine) / totalColumn;

        RectTransform holderTransform = holder.GetComponent<RectTransform>();

        var chapters = this.chapters[6];
        var buttons = this.buttons[6];

        int index = 0;
        for (int chapter = 0; chapter < totalChapter; chapter++)
        {
            GameObject chapterButton = holder.GetChild(index++).gameObject;

            _x = 0f;
            chapterButton.transform.localPosition = new Vector3(_x, _y);

            ChapterInfo chapterInfo = chapterButton.GetComponent<ChapterInfo>();
            chapterInfo.SetUp(chapter + 1, Controller.Instance.GetThemeColor(GameMode.valentine), GameMode.valentine);
            chapters.Add(chapterInfo);

            _y -= 45f;

            for (int r = 0; r < totalRow; r++)
            {
                _x = -4.4f;

                for (int c = 0; c < totalColumn; c++)
                {
                    GameObject levelButton = holder.GetChild(index++).gameObject;
                    levelButton.transform.localPosition = new Vector3(_x, _y);

                    LevelButton level = levelButton.GetComponent<LevelButton>();

                    chapterInfo.levels.Add(level);

                    if (buttons.Count > 0) { buttons[buttons.Count - 1].next = level; }

                    buttons.Add(level);

                    level.Deactive();

                    _x += 60;

                    if (buttons.Count >= Controller.GetTotalLevel(GameMode.valentine)) break;
                }

                if (buttons.Count >= Controller.GetTotalLevel(GameMode.valentine)) break;

                _y -= 60;
            }

            _y -= 60;

            if (buttons.Count >= Controller.GetTotalLevel(GameMode.valentine)) break;
        }

        modeHolderHeight[(int)GameMode.valentine] = Mathf.Abs(_y) + 10;
    }

    IEnumerator HideHolder(Transform _transform)
    {
        Vector2 to = new Vector2(-405f, 0f);

        // The target -405 lies past the -400 stop, so Lerp at 0.3 per frame crosses the stop in a
        // finite number of frames. The holder then snaps to -400 and is deactivated.
        while (_transform.localPosition.x > -400f)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        _transform.localPosition = new Vector3(-400f, 0f);
        _transform.gameObject.SetActive(false);
    }

    IEnumerator ShowHolder(Transform _transform)
    {
        _transform.gameObject.SetActive(true);

        Vector2 from = new Vector2(400f, 0f);
        Vector2 to = new Vector2(-5f, 0f);

        _transform.localPosition = from;

        // Uses the same overshoot: it aims at -5 so the x > 0 loop ends, then snaps to 0.
        while (_transform.localPosition.x > 0f)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        _transform.localPosition = new Vector3(0f, 0f);
    }

    public void SetHolder(GameMode mode)
    {
        currentGameMode = mode;
        StopAllCoroutines();

        // Every other holder slides out, including ones already hidden, which are activated only
        // by ShowHolder. A slide still running from an earlier switch is stopped first.
        for (int i = 0; i < holders.Length; i++)
        {
            if (i != (int)mode) StartCoroutine(HideHolder(holders[i]));
        }

        StartCoroutine(ShowHolder(holders[(int)mode]));

        // The width stays at 170 and the height follows the laid-out list of the mode being shown.
        _transform.sizeDelta = new Vector2(170f, Mathf.Abs(modeHolderHeight[(int)mode]) + 50);

        // Resets the visible window to the first chapters of the new mode.
        ShowChapter(0, (int)mode);
    }

    public void SetUp(Data[] data)
    {
        InitButtons();

        this.data = data;

        for (int mode = 0; mode < totalMode; mode++)
        {
            int chapter = 0;

            // The next playable level is the unlocked count plus one; Active and Refresh clamp it
            // to the mode's total.
            var selected = PrefInfo.GetTotalUnlockedLevel((GameMode)mode) + 1;

            var levelPerChapter = Controller.GetTotalLevelPerChapter((GameMode)mode);

            // Assumes buttons[mode] has at least as many entries as data reports for that mode.
            for (int i = 0; i < data[mode].Count(); i++)
            {
                var button = buttons[mode][i];

                var level = i + 1;

                // Zero-based chapter: with 12 per chapter, level 25 gives 2. It picks the
                // normal-mode theme colour and the chapter whose isShowing decides Active.
                chapter = (level - 1) / levelPerChapter;

                // Normal mode colours by chapter, valentine uses plain white, and every other mode
                // uses one theme colour per mode.
                if (mode == (int)GameMode.normal)
                    button.SetUp(data[mode].Get(level), this, Controller.Instance.GetThemeColor(chapter, GameMode.normal), (GameMode)mode);
                else if(mode == (int)GameMode.valentine)
                    button.SetUp(data[mode].Get(level), this, Color.white, (GameMode)mode);
                else
                    button.SetUp(data[mode].Get(level), this, Controller.Instance.GetThemeColor((GameMode)mode), (GameMode)mode);

                // Active also shows the GameObject, so only cells in a showing chapter are
                // activated. Refresh updates the pulse for all cells without changing visibility.
                if (chapters[mode][chapter].isShowing) button.Active(selected);

                button.Refresh(selected);
            }
        }

        // Runs Clean on every ChapterInfo once all buttons are set.
        Clean();
    }

    public void Clean()
    {
        for (int mode = 0; mode < totalMode; mode++)
        {
            for (int i = 0; i < chapters[mode].Count; i++)
            {
                chapters[mode][i].Clean();
            }
        }
    }

    public void ShowChapter(int chapter, int mode = 0)
    {
        // Sets the window width. Normal mode shows the chapter and one on either side; other modes
        // show three on either side. For chapter 0 in mode 1 that is -3..3, so chapters 0..3 show;
        // in normal mode, chapters 0..1.
        int range = mode == 0 ? 0 : 2;

        // The level stored as selected for the mode, passed to each shown chapter.
        int pickedLevel = PrefInfo.GetSelectedLevel((GameMode)mode);

        for (int i = 0; i < chapters[mode].Count; i++)
        {
            if (i >= chapter - 1 - range && i <= chapter + 1 + range)
            {
                chapters[mode][i].ShowAll(pickedLevel);
            }
            else
            {
                chapters[mode][i].HideAll();
            }
        }
    }


    public void OnSelected(IButtonSelectListenner obj)
    {
        // A direct cast, so this listener works only for LevelButton; any other
        // IButtonSelectListenner throws InvalidCastException.
        LevelButton levelButton = (LevelButton)obj;

        lastSelectedLevel = levelButton.levelData;

        Controller.Instance.ActiveGame(lastSelectedLevel);
    }

    public void RefreshButtons(GameMode mode)
    {
        // Calls only Refresh, not SetUp, so stars and colours stay as they were; only the pulse
        // and the MenuController slot update.
        Debug.Log("REFRESH: " + mode);

        var buttons = this.buttons[(int)mode];

        var selected = PrefInfo.GetTotalUnlockedLevel(mode) + 1;

        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].Refresh(selected);
        }
    }

    private bool firstAppear = true;
    public void RefreshChapterLockPanels()
    {
        // The lock panels belong to the hardest mode but are checked against the normal-mode
        // unlocked count.
        int totalUnlockLevel = PrefInfo.GetTotalUnlockedLevel(GameMode.normal);

        var firstShow = false;
        // Each panel is reset with SetUp first. Among panels whose Check passes, only the first in
        // order gets NormalModeButton(true) and later ones get false; failing panels get no call.
        for (int i = 0; i < chapterLockPanels.Count; i++)
        {
            chapterLockPanels[i].SetUp(i, GameMode.hardest);
            if (chapterLockPanels[i].Check(totalUnlockLevel))
            {
                if (!firstShow)
                {
                    chapterLockPanels[i].NormalModeButton(true);
                    firstShow = true;
                }
                else
                {
                    chapterLockPanels[i].NormalModeButton(false);
                }

            }
        }
    }

}
