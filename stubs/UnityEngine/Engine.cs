// Stand-in for the engine's player loop. Engine.Frame is the one entry that the real engine does not
// have: the start and the tests call it to advance Time and run pending Starts, Updates, coroutines,
// tweens and, at the end of the frame, the deferred Destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<Component> _components = new List<Component>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static int _frame;

        public static void Frame(float deltaTime)
        {
            _frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            for (int i = 0; i < _components.Count; i++)
            {
                if (_components[i] is MonoBehaviour b && !b._started && IsRunning(b))
                {
                    b._started = true;
                    Call(b, "Start");
                }
            }
            foreach (var component in _components.ToArray())
            {
                if (component is MonoBehaviour b && b._started && IsRunning(b)) Call(b, "Update");
            }
            foreach (var co in _coroutines.ToArray())
            {
                if (_coroutines.Contains(co) && Time.time >= co.ResumeTime && _frame >= co.ResumeFrame) Step(co);
            }
            DG.Tweening.DOTween.Update(deltaTime);
            while (_destroyQueue.Count > 0)
            {
                var obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c && !c._destroyed) DestroyNow(c);
            }
        }

        internal static void Attach(GameObject go, Component component)
        {
            component.gameObject = go;
            go._components.Add(component);
            _components.Add(component);
        }

        // Public and [SerializeField] strings start empty and arrays empty, as the scene loader leaves them.
        internal static void SerializedDefaults(Component component)
        {
            for (var t = component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Members))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (!serialized || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.GetValue(component) is not null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(component, string.Empty);
                    else if (f.FieldType.IsArray) f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
            }
        }

        internal static bool IsRunning(Behaviour b) => !b._destroyed && b._enabled && b.gameObject.activeInHierarchy;

        internal static void Call(Component target, string message)
        {
            var type = target.GetType();
            if (!_messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method is null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, Members, null, Type.EmptyTypes, null);
                }
                _messages[(type, message)] = method;
            }
            method?.Invoke(target, null);
        }

        internal static void Awaken(Component component)
        {
            if (component is not MonoBehaviour b || b._destroyed) return;
            if (!b._awoken)
            {
                b._awoken = true;
                Call(b, "Awake");
            }
            if (b._enabled && !b._destroyed) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active == wasActive || go._destroyed) return;
            var objects = new List<GameObject>();
            Collect(go, objects);
            foreach (var obj in objects)
            {
                foreach (var component in obj._components.ToArray())
                {
                    if (active) Awaken(component);
                    else if (component is MonoBehaviour b && b._enabled)
                    {
                        _coroutines.RemoveAll(co => co.Owner == b);
                        Call(b, "OnDisable");
                    }
                }
            }
        }

        // The object and its descendants that share its active state (those whose own flag is set).
        private static void Collect(GameObject go, List<GameObject> objects)
        {
            objects.Add(go);
            foreach (var child in go.transform._children)
            {
                if (child.gameObject._activeSelf) Collect(child.gameObject, objects);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is not null && !obj._destroyed && !_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
        }

        private static void DestroyNow(GameObject go)
        {
            if (go._destroyed) return;
            if (go.activeInHierarchy) go.SetActive(false);
            go.transform._parent?._children.Remove(go.transform);
            go.transform._parent = null;
            // No OnDestroy message is sent to the components here, unlike Unity, which calls
            // OnDestroy on each of them.
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (var component in go._components) Forget(component);
            foreach (var child in go.transform._children) MarkDestroyed(child.gameObject);
        }

        private static void DestroyNow(Component component)
        {
            if (component is MonoBehaviour b && b._enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
            component.gameObject._components.Remove(component);
            // Again no OnDestroy is called, unlike Unity.
            Forget(component);
        }

        private static void Forget(Component component)
        {
            component._destroyed = true;
            _components.Remove(component);
            _coroutines.RemoveAll(co => co.Owner == component);
        }

        internal static T Find<T>() where T : Object
        {
            foreach (var component in _components)
            {
                if (component is T found && !component._destroyed && component.gameObject.activeInHierarchy) return found;
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // An inactive owner silently gets null here; Unity also refuses to start the coroutine
            // but logs an error.
            if (owner.gameObject is null || !owner.gameObject.activeInHierarchy) return null;
            var co = new Coroutine { Owner = owner, Routine = routine };
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            if (!co.Routine.MoveNext())
            {
                _coroutines.Remove(co);
                return;
            }
            co.ResumeFrame = _frame + 1;
            // Only WaitForSeconds delays a coroutine; any other yielded value, including a
            // Coroutine, resumes it on the next frame. Unity instead waits for a yielded Coroutine
            // to finish.
            co.ResumeTime = co.Routine.Current is WaitForSeconds wait ? Time.time + wait.Seconds : 0f;
        }

        // Clones the whole hierarchy with its components' field values; references into the
        // original hierarchy point into the clone.
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c && c is not Transform) CopyFields(c, (Component)pair.Value, map);
            }
            clone.transform.localPosition = worldPositionStays ? source.transform.position : source.transform.localPosition;
            clone.transform.SetParent(parent, worldPositionStays);
            clone.SetActive(source._activeSelf);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { _activeSelf = false };
            var from = (RectTransform)source.transform;
            var to = (RectTransform)clone.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localRotation = from.localRotation;
            to.sizeDelta = from.sizeDelta;
            to.pivot = from.pivot;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            map[source] = clone;
            map[from] = to;
            foreach (var component in source._components)
            {
                if (component is Transform) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType());
                Attach(clone, copy);
                map[component] = copy;
            }
            foreach (var child in source.transform._children)
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone._activeSelf = child.gameObject._activeSelf;
                childClone.transform._parent = to;
                to._children.Add(childClone.transform);
            }
            return clone;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Members))
                {
                    // Every writable field is copied, private and non-serialized ones included,
                    // and arrays of objects are copied with their entries remapped; Unity's
                    // Instantiate clones only serialized data.
                    if (!f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj) return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            if (value is Object[] array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is Events.UnityEventBase unityEvent) return unityEvent.Copy();
            return value;
        }
    }
}
