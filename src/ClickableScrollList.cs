/*
 * Turns a click on a page into a ScrollSnap jump.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class ClickableScrollList : MonoBehaviour
{
    public ScrollSnap _scroll;

    public void SnapTo(RectTransform target)
    {
        // The page is the sibling index minus one, so a target at sibling index 3 selects page 2.
        int pageNum=target.GetSiblingIndex()-1;
        _scroll.ChangePage(pageNum);
    }
}
