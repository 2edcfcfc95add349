/*
 * Shows comic pages as a horizontal strip inside a ScrollRect, with the game's main room screen
 * appended as the final page. SetPages builds the strip from a template child, and dragging
 * advances one page per drag via OnEndDrag and SnapTo. Update eases the content toward the snap
 * target, and arriving on the last entry returns the main screen and FrontDecals to their original
 * parents and hides the comic screen. While the strip scrolls, _scrollUpdate turns each page
 * around its Y axis so pages away from world x 0 fold edge-on.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Comic : MonoBehaviour, IEndDragHandler
{
    Sprite[] _pages;
    /// <summary>
    /// Holds one entry per sprite plus one extra; the last entry is the borrowed main screen.
    /// </summary>
    RectTransform[] _pagesRT;
    ScrollRect _scroll;
    Image _scrollDark;
    /// <summary>
    /// Index into _pagesRT of the page being snapped to or last snapped to.
    /// </summary>
    int _currentPage;
    /// <summary>
    /// True while Update is easing the content toward _targetPosition.
    /// </summary>
    bool _active;
    Vector2 _targetPosition;
    /// <summary>
    /// Normalized scroll position recorded after the last accepted drag or finished snap; OnEndDrag
    /// measures each drag against it.
    /// </summary>
    float _lastPositionX;

    Image _pageExample;
    RectTransform _viewport;
    RectTransform _content;
    RectTransform _mainScreen;
    RectTransform _mainParent;
    Rect _mainRect;
    /// <summary>
    /// Sibling index, parent and rect of the main screen as captured in Start, kept so it can be
    /// put back after the comic ends.
    /// </summary>
    int _mainIndex;

    public Transform FrontDecals;
    int _decalIndex;

    /// <summary>
    /// Cleared when the comic finishes, so the next SetPages call runs Start again and re-captures
    /// the main screen.
    /// </summary>
    bool _initialized;

    void _scrollUpdate()
    {
        if (!_initialized) return;

        for (int i = 0; i < _pagesRT.Length; i++)
        {

            float x = _pagesRT[i].position.x;

            // Factor is 1 at world x 0 and falls with distance: x = 2 gives 1 − 4/12 ≈ 0.67, and
            // |x| ≥ √12 ≈ 3.46 clamps to 0.
            float angle = -x * x / 12f + 1;

            if (angle < 0)
                angle = 0;

            // The factor maps to a Y rotation from 0° (facing front) to 90° (edge-on), e.g. 0.67 →
            // 30°.
            _pagesRT[i].transform.localRotation = Quaternion.Euler(0f, 90f - 90f * angle, 0);

        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float movement = _scroll.horizontalNormalizedPosition - _lastPositionX;

        // Drags shorter than 0.1 divided by the number of entries are ignored, e.g. 5 entries →
        // 0.02 of the normalized range.
        if (Mathf.Abs(movement) < 0.1f / _pagesRT.Length)
            return;

        // Only accepted drags update the baseline, so several small drags in one direction can add
        // up past the threshold.
        _lastPositionX = _scroll.horizontalNormalizedPosition;

        // Moves at most one page per drag, whatever the drag length, and never past either end of
        // _pagesRT.
        if (movement < 0 && _currentPage > 0)
            _currentPage--;
        else if (movement > 0 && _currentPage < _pagesRT.Length - 1)
            _currentPage++;
        else
            return;

        SnapTo(_pagesRT[_currentPage]);
    }

    public void SnapTo(RectTransform target)
    {
        // Forces layout so the world positions read in the next lines reflect the current frame.
        Canvas.ForceUpdateCanvases();

        _active = true;
        // Offset that would bring the target to the content's origin, measured in the ScrollRect's
        // local space.
        _targetPosition = _scroll.transform.InverseTransformPoint(_content.position)
       - _scroll.transform.InverseTransformPoint(target.position);

        // Y is pinned to the viewport height, matching the initial content position set in
        // SetPages.
        _targetPosition.y = _viewport.rect.height;
        _targetPosition.x += _viewport.rect.width / 2f;
    }

    void Update()
    {
        if (!_active) return;

        // Eases by 6·deltaTime of the remaining distance each frame, about 10% per frame at 60
        // fps.
        _content.anchoredPosition = Vector2.Lerp(_content.anchoredPosition, _targetPosition, 6f * Time.deltaTime);

        // Within √5.5 ≈ 2.35 units the content jumps to the target and snapping stops.
        if ((_content.anchoredPosition - _targetPosition).SqrMagnitude() < 5.5f)
        {
            _content.anchoredPosition = _targetPosition;
            _lastPositionX = _scroll.normalizedPosition.x;
            _active = false;

            // Reaching the last entry (the main screen) ends the comic.
            if (_currentPage == _pagesRT.Length - 1)
            {
                // Reparenting before restoring the sibling index puts the main screen back at its
                // original slot under its old parent.
                _mainScreen.parent = _mainParent;
                _mainScreen.rect.Set(_mainRect.x, _mainRect.y, _mainRect.width, _mainRect.height);
                _mainScreen.SetSiblingIndex(_mainIndex);

                // The decals go back under the main parent at their recorded index, undoing the
                // reparent done in Start.
                FrontDecals.SetParent(_mainParent, false);
                FrontDecals.SetSiblingIndex(_decalIndex);

                ScreenController.Instance.mainScreen.Tutorial_ShowCat();

                ScreenController.Instance.comicScreen.Hide();

                _initialized = false;

            }

        }

        // Overlay alpha is 1 minus the normalized scroll position: opaque black at the start,
        // clear at the end. Because of the early return above, it changes only while a snap is
        // running.
        _scrollDark.color = new Color(0, 0, 0, 1 - _scroll.horizontalNormalizedPosition);
    }

    public void ScrollChangeListener(Vector2 position)
    {

        // The Vector2 argument is unused; _scrollUpdate reads page positions directly.
        _scrollUpdate();

    }
    void Start()
    {
        // SetPages can call Start before Unity does, so the guard stops the main screen state from
        // being captured twice.
        if (_initialized) return;

        _scroll = GetComponent<ScrollRect>();
        // Expects the hierarchy ScrollRect → viewport (first child) → content (first child of
        // viewport).
        _viewport = _scroll.transform.GetChild(0).GetComponent<RectTransform>();
        _content = _viewport.transform.GetChild(0).GetComponent<RectTransform>();

        // The first room's RectTransform is borrowed as the comic's final page.
        _mainScreen = RoomController.Instance.Rooms[0].GetComponent<RectTransform>();
        _mainParent = _mainScreen.parent.GetComponent<RectTransform>();
        _mainRect = _mainScreen.rect;
        _mainIndex = _mainScreen.GetSiblingIndex();

        _decalIndex = FrontDecals.GetSiblingIndex();
        // Decals are moved under the main screen so they travel with it while it sits in the comic
        // strip.
        FrontDecals.SetParent(_mainScreen, false);

        _scrollDark = _scroll.GetComponent<Image>();

        _initialized = true;

    }

    public void SetPages(Sprite[] pages)
    {
        // Allows pages to be set before this component's own Start has run.
        if (!_initialized) Start();

        _pages = pages;
        _content.anchoredPosition = new Vector2(0, _viewport.rect.height);
        // Content width holds every page plus the main screen, e.g. 3 pages at 1080 wide → 4 ×
        // 1080 = 4320.
        _content.sizeDelta = new Vector2(_viewport.rect.width * (pages.Length + 1), _viewport.rect.height);
        _pagesRT = new RectTransform[_pages.Length + 1];

        // The first existing child is the page template. It is captured before the loop below,
        // because Destroy only takes effect at the end of the frame, so the template can still be
        // instantiated in this call.
        _pageExample = _content.GetChild(0).GetComponent<Image>();

        foreach (Transform item in _content)
        {
            Destroy(item.gameObject);
        }
        _currentPage = 0;

        int i = 0;
        foreach (var page in pages)
        {

            Image pageImage = Instantiate(_pageExample, _content, false);
            pageImage.sprite = page;
            pageImage.GetComponent<RectTransform>().sizeDelta = new Vector2(_viewport.rect.width, _viewport.rect.height);
            pageImage.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
            // Page i is centered at width·(0.5 + i): 540, 1620, … for a width of 1080, with a
            // bottom-center pivot.
            pageImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(_viewport.rect.width * (0.5f + i), 0f);
            pageImage.transform.localRotation = new Quaternion();


            pageImage.gameObject.SetActive(true);
            pageImage.enabled = true;

            _pagesRT[i] = pageImage.GetComponent<RectTransform>();

            i++;
        }

        // After the loop, i equals the page count, so the main screen is shifted right by that
        // many page widths and stored in the extra slot.
        _mainScreen.parent = _content;
        _mainScreen.anchoredPosition += new Vector2(_viewport.rect.width * i, 0f);
        _pagesRT[i] = _mainScreen;


    }

}
