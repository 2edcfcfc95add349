/*
 * Each frame, enables the attached Animator only while the RectTransform's world-space horizontal
 * extent reaches from x ≤ 0 to x ≥ _width. _width is the world-space x distance between the screen
 * points (0,0) and (1,1).
 */
using UnityEngine;

public class CriticalUI : MonoBehaviour
{
    RectTransform _rt;
    Animator _animator;
    float _width;
    Vector3[] v = new Vector3[4];

    void Start()
    {
        _rt = GetComponent<RectTransform>();
        _animator = GetComponent<Animator>();

        Vector2 LB = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector2 RT = Camera.main.ScreenToWorldPoint(new Vector3(1, 1, 0));
        _width = RT.x - LB.x;

    }

    void Update()
    {
        _rt.GetWorldCorners(v);
        float xMax = Mathf.Max(v[0].x, v[1].x, v[2].x, v[3].x);
        float xMin = Mathf.Min(v[0].x, v[1].x, v[2].x, v[3].x);

        // The Animator is disabled if the left edge is right of 0 or the right edge is left of
        // _width.
        _animator.enabled = !(xMin > 0 || xMax < _width);
    }
}
