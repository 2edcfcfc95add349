/*
 * Horizontal ScrollRect character picker. On each scroll change, _scrollUpdate maps the normalized
 * position to a character index, snaps to that character and reports it through ChooseItem when
 * the index changes. It also scales each character down by distance, and Update eases the content
 * panel to the snap target.
 */
using UnityEngine;
using UnityEngine.UI;


public class Roulette : MonoBehaviour
{
    public GameObject[] Characters;
    int _currentCharacter;

    public int CurrentCharacter
    {
        get
        {
            return _currentCharacter;
        }
    }

    ScrollRect _scroll;

    public delegate void Action(int item);
    /// <summary>
    /// Invoked directly when the selected index changes, so a handler must be assigned before the
    /// first change.
    /// </summary>
    public Action ChooseItem;

    bool _snaping;
    Vector2 _targetPosition;
    float _originY;
    RectTransform _contentPanel;

    bool _initialized;

    void _scrollUpdate()
    {

        // The scroll listener can fire before Unity calls Start, so initialization is run on
        // demand.
        if (!_initialized) Start();

        // Index = position × 3: 0.5 → 1, 0.7 → 2, 1.0 → 3, then clamped to the last character.
        int ci = (int)(_scroll.horizontalNormalizedPosition * 0.9 / 0.3f);

        if (ci > Characters.Length - 1) ci = Characters.Length - 1;
        if (ci < 0) ci = 0;

        if (ci != _currentCharacter)
        {
            _currentCharacter = ci;
            SnapTo(Characters[ci].GetComponent<RectTransform>());
            ChooseItem(_currentCharacter);
        }

        for (int i = 0; i < Characters.Length; i++)
        {
            var item = Characters[i];

            float x = item.GetComponent<RectTransform>().position.x - _scroll.flexibleWidth * (0.58f * _scroll.horizontalNormalizedPosition - 0.28f);
            // Scale peaks at 1.01 at x = 0 and falls quadratically, e.g. x = 3 → 0.41, and never
            // drops below 0.01.
            float scale = 0.01f - x * x / 15f + 1;

            if (scale < 0.01) scale = 0.01f;

            item.transform.localScale = new Vector3(scale, scale, 1);

        }
    }

    public void ScrollChangeListener(Vector2 position)
    {

        _scrollUpdate();

    }
    public void SnapTo(RectTransform target)
    {
        Canvas.ForceUpdateCanvases();

        _snaping = true;
        _targetPosition = _scroll.transform.InverseTransformPoint(_contentPanel.position)
       - _scroll.transform.InverseTransformPoint(target.position);

        _targetPosition.y = _originY;
        // X is shifted by half the width of the content's parent, and Y stays at the original
        // content height.
        _targetPosition.x += _contentPanel.transform.parent.GetComponent<RectTransform>().rect.width / 2f;
    }

    /// <summary>
    /// Cancels a running snap and leaves the content where it is.
    /// </summary>
    public void StopSnaping()
    {
        _snaping = false;
    }

    void Update()
    {
        if (!_snaping) return;

        // Moves a tenth of the remaining distance each frame, so snap speed depends on frame rate.
        _contentPanel.anchoredPosition += (_targetPosition - _contentPanel.anchoredPosition) / 10f;

        if ((_contentPanel.anchoredPosition - _targetPosition).SqrMagnitude() < 0.1f)
        {
            _contentPanel.anchoredPosition = _targetPosition;
            _snaping = false;
        }
    }

    void Start()
    {
        _contentPanel = transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();
        _originY = _contentPanel.anchoredPosition.y;
        _scroll = GetComponent<ScrollRect>();

        // Set before _scrollUpdate, which would otherwise call Start again.
        _initialized = true;

        _scrollUpdate();

    }
}
