// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour and the attributes the scripts use). Nothing is drawn; Engine.cs runs the life cycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = string.Empty;

        public string name
        {
            get { return this is Component c && c.gameObject is not null ? c.gameObject.name : _name; }
            set { if (this is Component c && c.gameObject is not null) c.gameObject.name = value; else _name = value; }
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x._destroyed;
            bool yNull = y is null || y._destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        /// <summary>
        /// Equality here is by reference only, so a destroyed object is not Equals to null, unlike
        /// Unity, whose Equals treats a destroyed object as null the way == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>
        /// This does nothing here; in Unity it keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Find<T>();

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, true);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            Engine.Instantiate(original, parent, worldPositionStays);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject has a
            // plain Transform.
            transform = new RectTransform();
            Engine.Attach(this, transform);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in required.Types)
                {
                    if (GetComponent(t) is null) AddComponent(t);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            Engine.SerializedDefaults(component);
            Engine.Attach(this, component);
            if (activeInHierarchy) Engine.Awaken(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => _components.Find(c => type.IsInstanceOfType(c) && !c._destroyed);

        public T[] GetComponents<T>() => _components.FindAll(c => c is T && !c._destroyed).ConvertAll(c => (T)(object)c).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject is not null && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal float ResumeTime;
        internal int ResumeFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] Types;

        public RequireComponent(params Type[] types)
        {
            Types = types;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
