/*
 * Serializable holder for a list of strings that starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelInfo
{
    public List<string> playerPass;

    public LevelInfo()
    {
        playerPass = new List<string>();
    }
}
