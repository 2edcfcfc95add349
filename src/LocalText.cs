/*
 * A Text subclass that swaps its content between Russian and English strings.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
[RequireComponent(typeof(Locale))]
public class LocalText : Text, LocalUI
{
    public string TextRussian;
    public string TextEnglish;
    public bool English = false;
    private Text _text;



    public void init()
    {
        // The component is itself a Text, so this caches a Text on the same object; until it is
        // set, switchLanguage does nothing.
        _text = GetComponent<Text>();
    }

    public void switchLanguage(bool english)
    {
        if (_text == null) return;

        English = english;

        if (English)
        {
            // A literal backslash-n typed in the inspector becomes a real line break, e.g.
            // `Line1\nLine2` shows as two lines.
            text = TextEnglish.Replace("\\n", "\n");
        }
        else
        {
            text = TextRussian.Replace("\\n", "\n");
        }

    }
}
