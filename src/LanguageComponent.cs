using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One translatable label. LanguageManager pushes new strings into it through Change.
/// </summary>
public class LanguageComponent : MonoBehaviour
{
    private Text text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    public void Change(string text)
    {
        this.text.text = text;
    }

}
