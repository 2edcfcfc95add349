/*
 * Picks one of four sprites for a tab image from language and active state. It registers itself
 * with LocalManager once, lazily, whenever it is first started or switched.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
[RequireComponent(typeof(Image))]
public class LocalTab : MonoBehaviour, LocalUI
{
    public Sprite ImageEnglishActive;
    public Sprite ImageRussianActive;
    public Sprite ImageEnglishInactive;
    public Sprite ImageRussianInactive;
    Image _image;
    bool _initialized;
    bool _active = true;
    public bool English = !LocalManager.Ru;

    /// <summary>
    /// Setting Active reapplies sprites using the static LocalManager.Ru flag, not the last
    /// language passed in.
    /// </summary>
    public bool Active{
        get
        {
            return _active;
        }

        set
        {
            _active = value;
            switchLanguage(!LocalManager.Ru);
        }
    }

    public void init()
    {


    }

    void _init()
    {
        // The guard keeps the tab from being added to UIElements more than once.
        if (_initialized) return;

        _image = GetComponent<Image>();

        LocalManager.UIElements.Add(this);
        _initialized = true;
    }

    public void Start()
    {
        _init();
    }

    public void switchLanguage(bool english)
    {
        // Calling _init here lets a language switch arrive before Start.
        _init();

        English = english;

        if (English)
        {
            _image.sprite = Active ? ImageEnglishActive : ImageEnglishInactive;
        }
        else
        {
            _image.sprite = Active ? ImageRussianActive : ImageRussianInactive;
        }
    }
}
