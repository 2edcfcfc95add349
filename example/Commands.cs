using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed input, one command a line: click PATH, drag PATH TO_PATH, scroll PATH X, wait SECONDS,
/// show, quit. PATH is the object's names from its root, joined by '/'.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Runs one command and returns the seconds to wait before the next one; a negative value quits.
    /// </summary>
    public static float Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return 0;
        switch (words[0])
        {
            case "click" when words.Length == 2:
                Click(Find(words[1]));
                return 0;
            case "drag" when words.Length == 3:
                Drag(Find(words[1]), Find(words[2]));
                return 0;
            case "scroll" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var position):
                Scroll(Find(words[1]), position);
                return 0;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                return seconds;
            case "show":
                foreach (var root in Scene.Roots.Where(root => root.activeSelf)) Show(root, root.name);
                return 0;
            case "quit":
                return -1;
        }
        Console.WriteLine("usage: click PATH | drag PATH TO_PATH | scroll PATH X | wait SECONDS | show | quit");
        return 0;
    }

    /// <summary>
    /// The active object at the path, or null after saying why.
    /// </summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        var found = Scene.Roots.Find(root => root.name == names[0]);
        for (int i = 1; i < names.Length && found != null; i++)
        {
            var children = found.transform.Cast<Transform>().Where(child => child.gameObject.name == names[i]).ToList();
            found = (children.Find(child => child.gameObject.activeInHierarchy) ?? children.FirstOrDefault())?.gameObject;
        }
        if (found == null) Console.WriteLine("no object " + path);
        else if (!found.activeInHierarchy) Console.WriteLine("not active: " + path);
        return found != null && found.activeInHierarchy ? found : null;
    }

    // A button's onClick when it is interactable, else OnMouseDown.
    private static void Click(GameObject target)
    {
        if (target == null) return;
        var button = target.GetComponent<Button>();
        if (button != null && button.enabled && button.interactable)
        {
            button.onClick.Invoke();
            return;
        }
        foreach (var behaviour in Handlers<MonoBehaviour>(target))
        {
            behaviour.GetType().GetMethod("OnMouseDown", Type.EmptyTypes)?.Invoke(behaviour, null);
        }
    }

    // The pointer moves from the source down or up to the target's height first, then across to it.
    private static void Drag(GameObject source, GameObject target)
    {
        if (source == null || target == null) return;
        var move = target.transform.position - source.transform.position;
        var data = new PointerEventData { position = Pointer(source) };
        foreach (var handler in Handlers<IBeginDragHandler>(source)) handler.OnBeginDrag(data);
        if (move.y != 0) DragBy(source, data, new Vector2(0, move.y));
        data.pointerEnter = target;
        foreach (var handler in Handlers<IPointerEnterHandler>(target)) handler.OnPointerEnter(data);
        DragBy(source, data, new Vector2(move.x, 0));
        foreach (var handler in Handlers<IEndDragHandler>(source)) handler.OnEndDrag(data);
    }

    private static void DragBy(GameObject source, PointerEventData data, Vector2 delta)
    {
        data.delta = delta;
        data.position += delta;
        Input.mousePosition = data.position;
        foreach (var handler in Handlers<IDragHandler>(source)) handler.OnDrag(data);
    }

    private static void Scroll(GameObject target, float position)
    {
        var scroll = target?.GetComponent<ScrollRect>();
        if (scroll == null) return;
        scroll.horizontalNormalizedPosition = position;
        var data = new PointerEventData { position = Pointer(target) };
        foreach (var handler in Handlers<IEndDragHandler>(target)) handler.OnEndDrag(data);
    }

    // Screen pixels, with the canvas origin at the screen's centre.
    private static Vector2 Pointer(GameObject target) =>
        (Vector2)target.transform.position + new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);

    private static IEnumerable<T> Handlers<T>(GameObject target) =>
        target.GetComponents<T>().Where(h => h is not Behaviour b || b.enabled);

    private static void Show(GameObject node, string path)
    {
        foreach (var text in node.GetComponents<Text>())
        {
            if (text.enabled) Console.WriteLine(path + ": " + text.text.Replace("\r", "").Replace("\n", " "));
        }
        foreach (Transform child in node.transform)
        {
            if (child.gameObject.activeSelf) Show(child.gameObject, path + "/" + child.gameObject.name);
        }
    }
}
