/*
 * Holds a level's number and game mode, plus a link to the following LevelData.
 */
using DataSheetLabRunTime.DataSheet;
using System;
using UnityEngine;

[Serializable]
public class LevelData : MonoBehaviour
{
    public int level;
    public GameMode mode;
    public LevelData next;

    public LevelData(int level, GameMode mode)
    {
        this.level = level;
        this.mode = mode;
    }
}
