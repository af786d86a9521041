/*
 * Theme manager with a static Instance, set in Awake before Init runs.
 */
using UnityEngine;



public class OceanThemeManager : ThemeManager
{
    public static OceanThemeManager Instance;

    protected override void Awake()
    {
        Instance = this;
        Init();
    }
}
