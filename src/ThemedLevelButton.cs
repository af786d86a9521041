/*
 * Level-select button that skins itself per game mode. SetUp reads the level's stars and unlock
 * state from PrefInfo, picks sprites and colors indexed by mode, and draws one of three looks:
 * unlocked with the earned stars, next playable, or locked and gray.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ThemedLevelButton : LevelButton
{

    [SerializeField]
    Sprite[] finishedSprites;

    [SerializeField]
    Sprite[] defaultSprites;

    [SerializeField]
    Sprite[] medalSprites;

    [SerializeField]
    Color[] colors;

    Sprite lockedSprite;

    public override void SetUp(LevelData levelData, IOnButtonSelected listenner, Color color, GameMode mode)
    {
        int ts = PrefInfo.GetTotalStarForLevel(levelData.level, mode);
        bool _isUnlocked = PrefInfo.IsThisLevelUnlocked(levelData.level, mode);
        // A level counts as latest when it is the selected level or the level before it is
        // unlocked, e.g. with level 7 unlocked, level 8 is latest.
        bool _isLatest = PrefInfo.GetSelectedLevel(mode) == levelData.level || PrefInfo.IsThisLevelUnlocked(levelData.level - 1, mode);

        // If the star count, unlock state and latest state are unchanged and Clean has not run
        // since, this returns without redrawing. canReInit records whether a redraw happened.
        if (isInit && ts == totalStar && this.isUnlocked == _isUnlocked && _isLatest == isLatest)
        {
            canReInit = false;
            return;
        }

        canReInit = true;

        totalStar = ts;
        isUnlocked = _isUnlocked;

        isLatest = _isLatest;

        // The panel's sprite at the first setup is kept as the locked look for all later calls.
        if (lockedSprite == null) lockedSprite = this.panel.sprite;

        // These arrays, like medalSprites and colors, are indexed by mode value and need an entry
        // for every mode used.
        finishedSprite = finishedSprites[(int)mode];
        defaultSprite = defaultSprites[(int)mode];

        for (int i = 0; i < this.stars.Length; i++)
        {
            this.stars[i].GetComponent<Image>().sprite = medalSprites[(int)mode];
        }

        Clean();

        this.levelData = levelData;
        this.level = levelData.level;
        this.listenner = listenner;
        this.mode = mode;

        levelText.text = level.ToString();
        this.levelText.color = colors[(int)mode];

        if (isUnlocked)
        {
            this.panel.color = color;
            if (this.panel.sprite != finishedSprite) this.panel.sprite = finishedSprite;
            this.panel.gameObject.SetActive(true);
            // Only the first totalStar medals are shown, so stars must be at least as long as the
            // stored star count.
            for (int i = 0; i < totalStar; i++)
            {
                this.stars[i].SetActive(true);
            }
        }
        else
        {
            // Same test as the latest flag: the selected level or the one after an unlocked level
            // gets the default sprite and given color instead of the locked gray.
            if (PrefInfo.GetSelectedLevel(mode) == level || PrefInfo.IsThisLevelUnlocked(level - 1, mode))
            {
                if (this.panel.sprite != defaultSprite) this.panel.sprite = defaultSprite;
                this.panel.color = color;
            }
            else
            {
                if (this.panel.sprite != lockedSprite) this.panel.sprite = lockedSprite;
                this.panel.color = this.corner.color = Color.gray;
            }

            // Exactly three medal slots are hidden for a level that is not unlocked.
            for (int i = 0; i < 3; i++)
            {
                this.stars[i].SetActive(false);
            }
        }

        isInit = true;
    }
}
