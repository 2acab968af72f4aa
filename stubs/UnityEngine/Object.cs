// Stand-in for the Unity engine: objects, components and behaviours, with the engine's lifetime rules
// (a destroyed object compares equal to null; Destroy takes effect at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every new GameObject here gets a RectTransform, where Unity gives a plain Transform to all
    /// but UI objects.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object CloneShallow() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Clone(original);
            // The position argument is ignored and only the rotation is set, unlike Unity, which
            // places the copy at that position.
            Engine.ObjectOf(copy).transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) { Engine.toDestroy.Add(obj); }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        /// <summary>Keeps the root of the target's object across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = Engine.ObjectOf(target);
            if (go != null)
                Engine.SetScene(go.transform.root.gameObject, Engine.DontDestroy);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so asking for GameObject gives an empty array, where
            // Unity returns the GameObjects.
            return Engine.Live().SelectMany(o => o.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal int scene;
        internal bool asset;
        bool active = true;

        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            if (!asset)
                Engine.Register(this);
            transform = AddComponent<RectTransform>();
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public bool GetActive() { return active; }

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy)
                Engine.AwakeTree(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(o => o.name == name);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
        }

        public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
                return new T[0];
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>On this object and its parents.</summary>
        public T[] GetComponentsInParent<T>()
        {
            Transform parent = transform.parent;
            // Inactive parents are included, whereas Unity's default skips inactive objects.
            return GetComponents<T>().Concat(parent == null ? new T[0] : parent.gameObject.GetComponentsInParent<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield at once, then once a frame after the Updates.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object, where Unity logs an error and does not start the
            // coroutine.
            Coroutine c = new Coroutine(routine);
            routines.Add(c);
            Engine.Resume(this, c);
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        internal int frame;
        internal bool done;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public void SetParent(Transform value)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
                Engine.SetScene(gameObject, value.gameObject.scene);
            }
        }

        /// <summary>The child with that name, active or not.</summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
    }

    public class RectTransform : Transform { }

    /// <summary>Assets loaded by name, as from a Resources folder; the host puts the prefabs here.</summary>
    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset as T : null;
        }
    }
}
