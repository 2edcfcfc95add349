/*
 * LocalImage is an Image subclass that swaps its sprite by language. Locale, required on the same
 * object, registers whatever LocalUI component is there with LocalManager on Start and applies the
 * language opposite to LocalManager.Ru.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
[RequireComponent(typeof(Locale))]
public class LocalImage : Image, LocalUI
{
    public Sprite ImageEnglish;
    public Sprite ImageRussian;
    public bool English = !LocalManager.Ru;

    public void init()
    {

    }

    public void switchLanguage(bool english)
    {
        English = english;

        if (English)
        {
            this.sprite = ImageEnglish;
        }
        else
        {
            this.sprite = ImageRussian;
        }
    }
}

public class Locale : MonoBehaviour
{
    public void Start()
    {
        // Finds the sibling component that implements LocalUI, such as LocalText or LocalImage.
        var element = GetComponent<LocalUI>();
        element.init();

        LocalManager.UIElements.Add(element);
        // Ru false means English, so the language applied is !Ru.
        element.switchLanguage(!LocalManager.Ru);
    }
}
