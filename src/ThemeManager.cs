/*
 * Singleton that holds themed UI parts. Awake registers it as Instance and runs SetUp on each
 * listed UIComponent. ChangeTheme then switches every component and the per-mode object groups to
 * the chosen mode, and SetEvent does the same for a second set of groups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThemeManager : MonoBehaviour
{
    public static ThemeManager Instance;

    [SerializeField]
    private List<UIComponent> components;

    [SerializeField]
    private List<ModeThemeComponent> themeComponents;


    [SerializeField]
    private List<ModeThemeComponent> componentsForTheme;

    protected virtual void Awake()
    {
        Instance = this;
        Init();
    }

    /// <summary>
    /// Duplicates are ignored; a component added after Awake is not set up by Init.
    /// </summary>
    public void Add(UIComponent c)
    {
        if (!components.Contains(c))
            components.Add(c);
    }

    public void Init()
    {
        for (int i = 0; i < components.Count; i++)
        {
            components[i].SetUp();
        }
    }

    public void ChangeTheme(GameMode mode)
    {
        for (int i = 0; i < components.Count; i++)
        {
            components[i].Change(mode);
        }

        // Groups are indexed by mode value: every group but the one at the mode's index is hidden
        // and that one is shown, so the list needs an entry up to that index.
        if (themeComponents.Count > 0)
        {
            for (int i = 0; i < themeComponents.Count; i++)
            {
                if (themeComponents[i] != null && (int)mode != i)
                {
                    themeComponents[i].Hide();
                }
            }

            themeComponents[(int)mode].Show();
        }
    }

    /// <summary>
    /// Same show-one, hide-the-rest pattern over componentsForTheme, indexed by mode value.
    /// </summary>
    public void SetEvent(GameMode mode)
    {
        for (int i = 0; i < componentsForTheme.Count; i++)
        {
            if (i != (int)mode)
                componentsForTheme[i].Hide();
        }
        componentsForTheme[(int)mode].Show();
    }
}
