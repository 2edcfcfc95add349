// Stand-in for the engine's Transform and RectTransform: the hierarchy, and positions where a world
// position is the parent's world position plus the local one (no scale or rotation is applied).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; }

        public Vector3 position
        {
            get { return _parent is null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent is null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount => _children.Count;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            var world = position;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays) position = world;
            Engine.ActiveChanged(gameObject, was);
        }

        public Transform GetChild(int index) => _children[index];

        /// <summary>
        /// A parentless transform always reports index 0 here, while Unity gives its place among
        /// the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => _parent is null ? 0 : _parent._children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // Moving a parentless transform does nothing here, unlike Unity, which reorders it
            // among the scene's root objects.
            if (_parent is null) return;
            var siblings = _parent._children;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        public Vector3 InverseTransformPoint(Vector3 point) => point - position;

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);

        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            var p = position;
            corners[0] = p + new Vector3(r.x, r.y);
            corners[1] = p + new Vector3(r.x, r.y + r.height);
            corners[2] = p + new Vector3(r.x + r.width, r.y + r.height);
            corners[3] = p + new Vector3(r.x + r.width, r.y);
        }
    }
}
