/*
 * Collects the displayed language names and forwards a chosen index to LanguageManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguagePicker : MonoBehaviour
{
    [SerializeField]
    private List<string> languages;
    [SerializeField]
    private Transform holder;

    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform child in holder)
        {
            // Reads the Text on the first child of each holder entry.
            languages.Add(child.GetChild(0).GetComponent<Text>().text);
        }
    }

    public void Select(int index)
    {
        // The index must match the order of LanguageManager's language data.
        LanguageManager.Instance.SetLanguage(index);
    }

    

}
