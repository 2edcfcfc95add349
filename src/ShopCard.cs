/*
 * Lets a bought card in a horizontally scrolling shop either scroll the list or be pulled out by
 * dragging. The first movement of a drag decides: mostly vertical lifts the card onto ActionGrid
 * and calls the take callback, otherwise the drag scrolls ScrollContent. On release the card
 * returns to its original parent and position, and the put callback receives it. Unbought cards
 * ignore drags and are not raycast targets until ActivateRayCast.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopCard : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public bool Bought;

    public RectTransform ScrollContent;
    public Transform ActionGrid;

    public ShopCardsController Controller;

    public int Number;

    private Image _image;

    /// <summary>
    /// Both callbacks are invoked without a null check, so SetCallback must run before a bought
    /// card is dragged.
    /// </summary>
    private Action _takeCallback;
    private Action<ShopCard> _putCallback;

    private bool _isBeingDragged;
    private bool _isScrolling;

    private Transform _initialGrid;
    private Vector2 _initialPosition;

    private RectTransform _transform;

    private bool _initialized;

    public void SetCallback(Action take, Action<ShopCard> put)
    {
        _takeCallback = take;
        _putCallback = put;
    }

    /// <summary>
    /// Records the original parent and anchored position once; the guard keeps later reparenting
    /// during drags from overwriting them.
    /// </summary>
    private void _initialize()
    {
        if (_initialized)
            return;

        _initialGrid = transform.parent;
        _initialPosition = GetComponent<RectTransform>().anchoredPosition;
        _image = GetComponent<Image>();
        _transform = GetComponent<RectTransform>();

        if (!Bought)
            _image.raycastTarget = false;

        _initialized = true;
    }

    public void Start()
    {
        _initialize();
    }

    public void ActivateRayCast()
    {
        // ActivateRayCast can be called before Start, so it initializes on demand.
        if (_image == null)
        {
            _initialize();
        }

        _image.raycastTarget = true;
    }

    public void Buy()
    {
        Controller.Buy(Number);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!Bought)
            return;

        if (_isBeingDragged)
        {
            // Follows the pointer through the main camera's ray origin instead of eventData, then
            // zeroes the anchored z so the card stays on the canvas plane.
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var rayPoint = ray.GetPoint(0f);


            transform.position = new Vector3(rayPoint.x, rayPoint.y, 0f);
            _transform.anchoredPosition3D += new Vector3(0f, 0f, -_transform.anchoredPosition3D.z);
        }
        else
        {
            // Once scrolling has started, the rest of that drag keeps scrolling even if it turns
            // vertical; the lifted card stops receiving raycasts.
            if (!_isScrolling && Mathf.Abs(eventData.delta.x) < Mathf.Abs(eventData.delta.y))
            {
                _image.raycastTarget = false;
                _isBeingDragged = true;

                _transform.SetParent(ActionGrid, false);

                _takeCallback();
            }
            else
            {
                _isScrolling = true;
                ScrollContent.anchoredPosition += Vector2.right * eventData.delta.x;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!Bought) 
            return;

        _image.raycastTarget = true;
        _isBeingDragged = false;
        _isScrolling = false;

        // Reparenting keeps the world position, then the saved anchored position is reapplied, so
        // the card lands back in its original slot.
        _transform.SetParent(_initialGrid, true);
        GetComponent<RectTransform>().anchoredPosition = _initialPosition;
        _putCallback(this);
    }
}
