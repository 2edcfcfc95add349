using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A cat on the shelf, or its copy on a room's pad. Rooms also build one with new to restore a saved
/// breeding, with only Cat set.
/// </summary>
public class ShelfCat : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public Cat Cat;
    // The cat's index in its book.
    public int Code;

    public void OnDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// A drop on the basket puts a copy on the first free pad, unless the room breeds or both pads are
    /// taken.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        Room room = RoomController.Instance.CurrentRoom;
        if (eventData.pointerEnter != room.Basket.gameObject || room.IsBreeding)
        {
            return;
        }
        if (!room.LeftPadFree && !room.RightPadFree)
        {
            return;
        }

        int pad = room.LeftPadFree ? 0 : 1;
        ShelfCat copy = Instantiate(this, pad == 0 ? room.SelectPadLeft : room.SelectPadRight, false);
        copy.transform.localPosition = Vector3.zero;
        room.CurrentCats[pad] = copy;
        if (pad == 0)
        {
            room.LeftPadFree = false;
        }
        else
        {
            room.RightPadFree = false;
        }

        PlayerPrefs.SetInt("Tutorial Moving Cats", 1);
        Finger.Instance.Kill();
        room.CheckIfReadyForBreeding();
    }

    /// <summary>
    /// Takes a cat placed on a pad off it.
    /// </summary>
    public void ResetInner()
    {
        Destroy(gameObject);
    }
}
