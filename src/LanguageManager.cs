/*
 * Swaps the text of each listed LanguageComponent to the chosen language's entries; Instance is
 * set in Start.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager Instance;
    [SerializeField]
    private LanguageComponent[] components;
    [SerializeField]
    private LanguageData languageData;
    void Start()
    {
        Instance = this;    
    }

    public void SetLanguage(int id)
    {
        for (int i = 0; i < components.Length; i++)
        {
            // Entry i of the language's datas goes to component i, so both lists must share the
            // same order.
            components[i].Change(languageData[id].datas[i]);
        }
    }

}
