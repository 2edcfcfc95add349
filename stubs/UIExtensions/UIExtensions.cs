// Stand-in for the outside part of the UI extensions (UnityEngine.UI.Extensions): ScrollSnap pages its
// ScrollRect, and TextPic is a Text whose <a href=NAME> links raise onHrefClick when it is clicked.
using System.Text.RegularExpressions;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : MonoBehaviour
    {
        public void ChangePage(int page)
        {
            var scroll = GetComponent<ScrollRect>();
            int pages = scroll.content.childCount;
            scroll.horizontalNormalizedPosition = pages > 1 ? Mathf.Clamp01(page / (float)(pages - 1)) : 0;
        }
    }

    public class TextPic : Text
    {
        public HrefClickEvent onHrefClick { get; set; } = new HrefClickEvent();

        // Without a layout to hit-test, a click lands on the first link.
        public void OnMouseDown()
        {
            var link = Regex.Match(text, "<a href=([^>]+)>");
            if (link.Success) onHrefClick.Invoke(link.Groups[1].Value);
        }

        public class HrefClickEvent : UnityEvent<string>
        {
        }
    }
}
