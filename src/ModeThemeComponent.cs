/*
 * Groups a serializable set of scene objects so that a theme can switch all of them on with Show
 * or all of them off with Hide.
 */
using UnityEngine;

[System.Serializable]
public class ModeThemeComponent
{
    [SerializeField] GameObject[] components;

    public void Show()
    {
        for (int i = 0; i < components.Length; i++)
        {
            components[i].SetActive(true);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < components.Length; i++)
        {
            components[i].SetActive(false);
        }
    }
}
