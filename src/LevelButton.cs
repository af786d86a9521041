/*
 * Drives one level cell in the selection menu. SetUp reads the stored progress for the cell's
 * level and paints the panel, its colour and the star icons. Active and Refresh decide whether the
 * cell is the current level; if it is, they run the PopUp pulse and register the cell's transform
 * with MenuController. Select forwards a tap to the IOnButtonSelected listener given to SetUp.
 * Awake must run before Clean, Active or Refresh, because those rely on defaultScale and the
 * stored corner colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Base.Runtime;
using UMM;
using Base.Popup;

/// <summary>
/// One selectable level cell; SetUp caches star, unlock and latest state so repeated calls with
/// unchanged progress skip the redraw and leave canReInit false, until Clean drops the cache.
/// </summary>
public class LevelButton : MonoBehaviour, IButtonSelectListenner, ICleanable
{
    [SerializeField] protected int level;
    [SerializeField] protected Image panel;
    [SerializeField] protected Image corner;
    [SerializeField] protected Sprite finishedSprite;
    [SerializeField] protected Sprite defaultSprite;
    [SerializeField] protected GameObject[] stars;
    [SerializeField] protected Text levelText;

    public LevelData levelData;
    public LevelButton next;

    protected IOnButtonSelected listenner;
    public bool isUnlocked;
    public bool isSelected;
    public bool isLatest;

    protected Transform _transform;
    protected Vector3 defaultScale;
    protected Vector3 maxScale;
    protected Color defaultCornerColor;

    public GameMode mode;

    protected bool isInit;

    /// <summary>
    /// Starts at -1 so it differs from any stored star count until the first SetUp caches a real
    /// value.
    /// </summary>
    protected int totalStar = -1;
    /// <summary>
    /// Reflects the last SetUp: true when it repainted, false when it returned early on unchanged
    /// progress.
    /// </summary>
    public bool canReInit = true;

    private void Awake()
    {
        _transform = transform;
        _transform.localScale = Vector3.one;

        defaultScale = _transform.localScale;
        // Only x and y grow by 0.1 and z keeps its default, so a cell of scale 1 pulses up to 1.1.
        maxScale = defaultScale + new Vector3(0.1f, 0.1f);
        defaultCornerColor = corner.color;

        isUnlocked = false;
        isSelected = false;
        canReInit = true;
        isLatest = false;
        totalStar = -1;
    }

    public virtual void Active(int currentLevel = 1)
    {
        if (_transform == null)
        {
            _transform = transform;
        }

        gameObject.SetActive(true);
        
        // Clamps the level so that when unlocked+1 runs past the mode's total, the last level is
        // still treated as the selected one.
        if (currentLevel > Controller.GetTotalLevel(mode))
        {
            currentLevel = Controller.GetTotalLevel(mode);
        }

        isSelected = currentLevel == level;
        if (isSelected)
        {
            // Stopping first keeps a single PopUp loop running when Active is called again on a
            // cell that is already selected.
            StopAllCoroutines();
            if (gameObject.active) StartCoroutine(PopUp());

            // Stores this cell in MenuController's slot for the mode, indexed by the mode's value,
            // so the last selected cell called wins.
            MenuController.Instance.currentSelectedLevelButtons[(int)mode] = _transform;
        }
        else
        {
            _transform.localScale = defaultScale;
        }
    }

    public void Clean()
    {
        // Resets the visuals only. The cached star, unlock and latest values stay, but isInit
        // false forces the next SetUp to repaint anyway.
        transform.localScale = defaultScale;

        if (panel.sprite != defaultSprite) panel.sprite = defaultSprite;
        panel.color = Color.gray;

        // Assumes stars holds at least three entries.
        for (int i = 0; i < 3; i++)
        {
            stars[i].SetActive(false);
        }
        corner.color = defaultCornerColor;
        isInit = false;
    }

    public virtual void UpdatePlayerPassed(string total)
    {

    }

    public virtual void SetUp(LevelData levelData, IOnButtonSelected listenner, Color color, GameMode mode)
    {
        if (_transform == null)
        {
            _transform = transform;
        }
      
        var newTotalStar = PrefInfo.GetTotalStarForLevel(levelData.level, mode);
        var unlocked = PrefInfo.IsThisLevelUnlocked(levelData.level, mode);
        // "Latest" means this level is the one stored as selected, or the level before it is
        // unlocked. The locked branch below repeats the same test to choose between the theme
        // colour and grey.
        var latest = PrefInfo.GetSelectedLevel(mode) == levelData.level || PrefInfo.IsThisLevelUnlocked(levelData.level - 1, mode);

        // Only the star count, unlock and latest state are compared. A call that changes only the
        // colour, the listener or levelData returns here without storing them.
        if (isInit && newTotalStar == totalStar && isUnlocked == unlocked && latest == isLatest)
        {
            canReInit = false;
            return;
        }

        canReInit = true;
        totalStar = newTotalStar;
        isUnlocked = unlocked;
        isLatest = latest;

        // Clean resets sprite, grey colour, corner colour and all three stars before the new state
        // is painted.
        Clean();

        this.levelData = levelData;
        this.level = levelData.level;
        this.listenner = listenner;

        this.mode = mode;

        levelText.text = level.ToString();

        if (isUnlocked)
        {
            panel.color = color;
            if (panel.sprite != finishedSprite) panel.sprite = finishedSprite;

            panel.gameObject.SetActive(true);

            // Shows one star per earned star, so totalStar must not exceed the length of stars.
            for (int i = 0; i < totalStar; i++)
            {
                // Integer division gives the zero-based chapter, which picks the medal colour.
                // With 12 levels per chapter, level 13 gives (13-1)/12 = 1.
                var starColor = (levelData.level - 1) / Controller.GetTotalLevelPerChapter(mode);
                stars[i].GetComponent<Image>().color = Controller.Instance.themeMedalColors[starColor];
                stars[i].SetActive(true);
            }
        }
        else
        {
            if (PrefInfo.GetSelectedLevel(mode) == level || PrefInfo.IsThisLevelUnlocked(level - 1, mode))
            {
                if (panel.sprite != defaultSprite) panel.sprite = defaultSprite;
                panel.color = color;
            }
            else
            {
                if (panel.sprite != defaultSprite) panel.sprite = defaultSprite;
                // The chained assignment also greys the corner; Clean restores the corner colour
                // on the next repaint.
                panel.color = corner.color = Color.gray;
            }

            for (int i = 0; i < 3; i++)
            {
                stars[i].SetActive(false);
            }
        }

        isInit = true;
    }

    protected IEnumerator PopUp()
    {
        // This is the Lerp factor per frame; challenge mode uses 0.05, which gives a slower pulse.
        float speed = 0.25f;
        if (mode.Equals(GameMode.challenge))
        {
            speed = 0.05f;
        }
        // isSelected is checked only after a full grow-and-shrink cycle. Select clears it, and
        // Active or Refresh clear it when another level becomes current.
        while (isSelected)
        {
            // Lerp never lands exactly on its target, so each phase stops within 0.01 of it on x
            // and then snaps to it.
            while (_transform.localScale.x < maxScale.x - 0.01f)
            {
                _transform.localScale = Vector3.Lerp(_transform.localScale, maxScale, speed);
                yield return null;
            }
            _transform.localScale = maxScale;

            yield return new WaitForSeconds(0.1f);

            while (_transform.localScale.x > defaultScale.x + 0.01f)
            {
                _transform.localScale = Vector3.Lerp(_transform.localScale, defaultScale, speed);
                yield return null;
            }
            _transform.localScale = defaultScale;

            yield return new WaitForSeconds(0.1f);
        }
    }

    public virtual void Select()
    {
		// Uses the same condition as the latest test: unlocked levels and the next playable one
		// respond, and other taps are ignored.
		if(isUnlocked || PrefInfo.GetSelectedLevel(mode) == level || PrefInfo.IsThisLevelUnlocked(level - 1, mode))
		{
			// Clearing isSelected ends the PopUp loop after its current cycle, before the listener
			// starts the level.
			isSelected = false;
			listenner.OnSelected(this);
		}
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }

    public void Hide() { Deactive(); }
    public void Show() { gameObject.SetActive(true); }

    public virtual void RefreshTimer(int timeLeft)
    { 
    }

    /// <summary>
    /// Works like Active but does not activate the GameObject, so hidden cells stay hidden, and
    /// PopUp starts only if the cell is already active.
    /// </summary>
    public virtual void Refresh(int currentLevel)
    {
        if (_transform == null)
        {
            _transform = transform;
        }
        if (currentLevel > Controller.GetTotalLevel(mode))
        {
            currentLevel = Controller.GetTotalLevel(mode);
        }

        isSelected = currentLevel == level;
        if (isSelected)
        {
            StopAllCoroutines();
            if (gameObject.active) StartCoroutine(PopUp());

            MenuController.Instance.currentSelectedLevelButtons[(int)mode] = _transform;
        }
        else
        {
            _transform.localScale = defaultScale;
        }
    }
}
