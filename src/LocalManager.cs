/*
 * Keeps a static registry of localizable UI elements and pushes a language choice to all of them.
 * On Start it registers the serialized text and image arrays and applies English; other components
 * add themselves to UIElements too.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Contract for localizable elements: init prepares them, and switchLanguage(true) selects English,
/// false Russian.
/// </summary>
public interface LocalUI
{
    void init();
    void switchLanguage(bool english);
}


public class LocalManager : MonoBehaviour
{
    static LocalManager _instance;

    public static LocalManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LocalManager>();
            }

            return _instance;
        }
    }

    public static bool Ru = false;
    /// <summary>
    /// Static, so elements register here before or regardless of the manager's own Start.
    /// </summary>
    public static List<LocalUI> UIElements = new List<LocalUI>();

    public LocalText[] m_text;
    public LocalImage[] m_images;

    bool m_english;

    public void Start()
    {
        foreach (var item in m_text)
        {
            UIElements.Add(item);
        }

        foreach (var item in m_images)
        {
            UIElements.Add(item);
        }

        m_Switch(true);

    }

    void m_Switch(bool english)
    {
        m_english = english;

        foreach (var item in UIElements)
        {
            // Casting to UnityEngine.Object makes destroyed components compare equal to null, so
            // they are skipped.
            if (item as Object == null) continue;

            item.switchLanguage(m_english);
        }
    }

    /// <summary>
    /// An element can be in the list more than once; each call just applies the given language, so
    /// repeats give the same result.
    /// </summary>
    public void Switch(bool english)
    {
        m_english = english;

        foreach (var item in UIElements)
        {
            if (item as Object == null) continue;

            item.switchLanguage(m_english);
        }
    }

}
