using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The required Locale component registers this image with LocalManager in its Start.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(Locale))]
public class LocalImage : Image, LocalUI
{
    public Sprite ImageEnglish;
    public Sprite ImageRussian;
    /// <summary>
    /// This is read from the static flag when the component is created.
    /// </summary>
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
        var s = GetComponent<LocalUI>();
        s.init();

        LocalManager.UIElements.Add(s);
        // Ru false means English.
        s.switchLanguage(!LocalManager.Ru);
    }
}
