/*
 * Logs the name of each link clicked in a TextPic on the same object.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class testHref : MonoBehaviour
{

    public TextPic textPic;
    // Use this for initialization
    void Awake()
    {
        textPic = GetComponent<TextPic>();
    }

    /// <summary>
    /// Awake runs first, so textPic is set; subscribing here and unsubscribing in OnDisable keeps
    /// re-enables from adding duplicate listeners.
    /// </summary>
    void OnEnable()
    {
        textPic.onHrefClick.AddListener(OnHrefClick);
    }

    void OnDisable()
    {
        textPic.onHrefClick.RemoveListener(OnHrefClick);
    }
    void OnHrefClick(string hrefName)
    {
        Debug.Log("Click on the " + hrefName);
    }
}
