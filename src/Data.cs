/*
 * Keeps levels in order, chaining each new LevelData to the previous one through next, and fetches
 * them by one-based number.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Data : MonoBehaviour
{
    public List<LevelData> data;

    public Data()
    {
        data = new List<LevelData>();
    }

    public void Add(LevelData levelData)
    {
        if (Count() >= 1)
        {
            data[Count() - 1].next = levelData;
        }
        data.Add(levelData);
    }

    public LevelData Get(int level)
    {
        // Levels are one-based: Get(1) returns data[0], and any level above Count returns null.
        if (data.Count < level)
        {
            return null;
        }
        return data[level - 1];
    }

    public int Count()
    {
        return data.Count;
    }
}
