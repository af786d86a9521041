/*
 * Finds a pre-built map object for each level of each mode under mapHolders and assigns it a theme
 * id and a name. On SetUp it activates the map matching a LevelData and deactivates the previous
 * one. The generator registers itself as the map's finish listener and relays the result to its
 * own listener.
 */
using System.Collections.Generic;
using Gameplay;
using UnityEngine;

public class LevelGenerator : MonoBehaviour, IOnLevelFinished, ICleanable
{
    [SerializeField] List<List<LevelMap>> levelMaps;
    [SerializeField] Transform[] mapHolders;
    IOnLevelFinished listenner;

    public LevelMap selectedLevelMap;
    public LevelData selectedLeveLData;
    List<int> levelCounts = new List<int>();

    private bool isInit;

    private void Start()
    {
    }

    void Init()
    {
        if (isInit) return;

        isInit = true;

        levelMaps = new List<List<LevelMap>>();

        for (int i = 0; i < Controller.TOTAL_MODE; i++)
        {
            var mode = (GameMode)i;

            var themeId = -1;

            // Modes that match none of these tests keep -1 and get per-chapter themes below.
            if (mode.Equals(GameMode.hardest)) themeId = Controller.hardestModeID;
            else if (mode.Equals(GameMode.challenge)) themeId = Controller.dailyModeID;
            else if (mode.Equals(GameMode.halloween)) themeId = Controller.halloweenModeID;
            else if(mode.Equals(GameMode.christmas)) themeId = Controller.christmasID;
            else if (mode.Equals(GameMode.valentine)) themeId = Controller.valentineId;
            
            var maps = new List<LevelMap>();
            for (int j = 0; j < Controller.GetTotalLevel(mode); j++)
            {
                // Any exception, such as GetChild past the last child, ends the mode's list there,
                // so a mode can hold fewer maps than its level total.
                try
                {
                    var map = mapHolders[(int)mode].GetChild(j).GetComponent<LevelMap>();

                    // Per-chapter theme: with 12 levels per chapter, j 12 (level 13) gets theme 1.
                    if (themeId == -1) { map.themeId = j / Controller.GetTotalLevelPerChapter(mode); }
                    else { map.themeId = themeId; }
                    map.gameObject.name = (Controller.chapterNames[(int)mode] + " " + (j + 1));

                    maps.Add(map);
                }
                catch
                {
                    break;
                }
            }

            levelMaps.Add(maps);
        }
    }

    public void SetUp(IOnLevelFinished listenner, LevelData levelData)
    {
        Init();

        Clean();

        this.listenner = listenner;

        this.selectedLeveLData = levelData;

        // Level numbers are one-based, hence the -1; a level beyond the maps found in Init throws
        // here.
        selectedLevelMap = levelMaps[(int)levelData.mode][levelData.level - 1];
        selectedLevelMap.SetUp(levelData, this);
        selectedLevelMap.Active();
        
        if (selectedLevelMap.sliceLimit)
        {
            // The flag is set before the tutorial shows, so the slice-limit tutorial appears once
            // per PlayerPrefs store.
            if (PlayerPrefs.GetInt("IsSliceLitmitTutorialShown", 0) == 0)
            {
                PlayerPrefs.SetInt("IsSliceLitmitTutorialShown", 1);
                Controller.Instance.messagePanel.SetUp("", "", "...");
                Controller.Instance.messagePanel.MaxSliceTUt(GameController.Instance.ui.currentCut, GameController.Instance.ui.maxCut);
                Controller.Instance.messagePanel.Active();
            }
        }
    }

    public void Clean()
    {
        if (selectedLevelMap != null) selectedLevelMap.Deactive();
    }

    public void OnFinished(LevelMap levelMap, int totalStar = 0)
    {
        // Relays to the listener from the last SetUp.
        listenner.OnFinished(levelMap, totalStar);
    }
}
