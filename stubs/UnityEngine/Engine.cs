// Stand-in for the Unity engine: the player loop that the host drives. Scenes are built by the host
// by build index. Once a frame: Start before a behaviour's first Update, the Updates, the coroutines,
// then OnGUI; destroys and scene loads take effect at the end of the frame. An exception in a script
// is logged and the loop goes on, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// Runs a fixed-step loop in which each frame lasts exactly Step seconds of game time, whatever
    /// the real time. A message is found only as a parameterless method, declared on the
    /// behaviour's type or a base class below MonoBehaviour, so an overload taking arguments is
    /// never called.
    /// </summary>
    public static class Engine
    {
        /// <summary>Seconds of game time a frame lasts.</summary>
        public const float Step = 0.05f;
        internal const int DontDestroy = -100;

        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly HashSet<int> loaded = new HashSet<int>();
        internal static int activeScene = -1;
        internal static AsyncOperation asyncLoad;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static int building = -1, sceneToLoad = -1;
        static bool loadSingle;
        static List<MonoBehaviour> deferred;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit { get; internal set; }

        /// <summary>What GUI.Box drew in the last frame.</summary>
        public static string guiBox { get; internal set; }

        public static void AddScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        /// <summary>A prefab: an object in no scene, loaded by name through Resources.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name, true);
            Resources.assets[name] = go;
            return go;
        }

        /// <summary>Escape (or another key) is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        /// <summary>Destroys everything and forgets scenes and settings, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                Kill(go);
            scenes.Clear();
            toDestroy.Clear();
            loaded.Clear();
            Resources.assets.Clear();
            activeScene = building = sceneToLoad = -1;
            asyncLoad = null;
            keysNext.Clear();
            keysDown.Clear();
            quit = false;
            guiBox = null;
            Time.frameCount = 0;
            Time.time = 0;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.prefs = null;
            QualitySettings.level = 0;
            Social.Active = new Local();
            NetworkServer.Reset();
        }

        /// <summary>Loads a scene at once, unloading the others but what DontDestroyOnLoad kept.</summary>
        public static void LoadScene(int buildIndex) { Load(buildIndex, true); }

        static void Load(int index, bool single)
        {
            if (single)
            {
                foreach (GameObject go in objects.Where(o => o.scene != DontDestroy).ToList())
                    Kill(go);
                loaded.Clear();
            }
            loaded.Add(index);
            activeScene = building = index;
            Deferred(() => scenes[index].Value());
            building = -1;
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Step;
            Time.time = Time.frameCount * Step;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();

            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // No LateUpdate or FixedUpdate is ever sent here, unlike Unity, which calls both every
            // frame.
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Runs(b))
                    Send(b, "Update");
            foreach (MonoBehaviour b in Behaviours())
            {
                // A coroutine on a deactivated object is only paused here and resumes once the
                // object is active again, whereas Unity stops all of its coroutines on
                // deactivation.
                foreach (Coroutine c in b.routines.ToList())
                    if (!c.done && !b.destroyed && b.gameObject.activeInHierarchy && Ready(c))
                        Resume(b, c);
                b.routines.RemoveAll(c => c.done);
            }
            guiBox = null;
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Runs(b))
                    Send(b, "OnGUI");

            if (asyncLoad != null)
            {
                // Progress rises by a fixed 0.1 each frame, up to 0.9, whatever the scene, while
                // Unity's progress follows the real loading.
                asyncLoad.progress = Math.Min(0.9f, asyncLoad.progress + 0.1f);
                if (asyncLoad.allowSceneActivation && asyncLoad.progress >= 0.9f)
                {
                    RequestLoad(asyncLoad.index, true);
                    asyncLoad.progress = 1;
                    asyncLoad = null;
                }
            }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (Object o in toDestroy.ToList())
            {
                GameObject go = o as GameObject;
                Component c = o as Component;
                if (go != null)
                {
                    go.transform.SetParent(null);
                    Kill(go);
                }
                else if (c != null && c.gameObject != null)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else
                    o.destroyed = true;
            }
            toDestroy.Clear();
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                Load(index, loadSingle);
            }
        }

        internal static void RequestLoad(int index, bool single)
        {
            sceneToLoad = index;
            loadSingle = single;
        }

        internal static string SceneName(int index)
        {
            return scenes.ContainsKey(index) ? scenes[index].Key : null;
        }

        internal static int LoadedScene(string name)
        {
            return loaded.Where(i => SceneName(i) == name).DefaultIfEmpty(-1).First();
        }

        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
                Kill(child.gameObject);
            // Destroyed or unloaded objects are only flagged, and no OnDisable or OnDestroy is
            // sent, unlike Unity, which calls both.
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            objects.Remove(go);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.scene = building >= 0 ? building : activeScene;
        }

        internal static void SetScene(GameObject go, int scene)
        {
            go.scene = scene;
            foreach (Transform child in go.transform.children)
                SetScene(child.gameObject, scene);
        }

        internal static GameObject ObjectOf(Object o)
        {
            return o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
        }

        /// <summary>The live objects that are active in the hierarchy, in creation order.</summary>
        internal static List<GameObject> Live()
        {
            return objects.Where(o => o.activeInHierarchy).ToList();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken && !b.destroyed).ToList();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Awake at once for a new behaviour on an active object; during a load or a clone, once it is complete.</summary>
        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.gameObject.asset)
                return;
            if (deferred != null)
                deferred.Add(b);
            else if (c.gameObject.activeInHierarchy)
                Awake(b);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (deferred == null)
                foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
                    if (!b.awoken)
                        Awake(b);
        }

        static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
        }

        static void Deferred(Action act)
        {
            List<MonoBehaviour> outer = deferred;
            deferred = new List<MonoBehaviour>();
            try
            {
                act();
            }
            finally
            {
                List<MonoBehaviour> added = deferred;
                deferred = outer;
                foreach (MonoBehaviour b in added)
                    if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy)
                        Awake(b);
            }
        }

        static MethodInfo Message(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (!messages.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            return m;
        }

        static void Send(MonoBehaviour b, string name)
        {
            MethodInfo m = Message(b.GetType(), name);
            if (m == null)
                return;
            try
            {
                IEnumerator routine = m.Invoke(b, null) as IEnumerator;
                if (routine != null)
                    b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Resume(MonoBehaviour b, Coroutine c)
        {
            try
            {
                c.done = !c.routine.MoveNext();
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
            }
            c.frame = Time.frameCount;
        }

        static bool Ready(Coroutine c)
        {
            if (c.frame >= Time.frameCount)
                return false;
            object wait = c.routine.Current;
            if (wait is WaitForSeconds)
                return Time.time >= c.frame * Step + ((WaitForSeconds)wait).seconds - 0.001f;
            if (wait is WaitUntil)
                return ((WaitUntil)wait).predicate();
            // Only WaitForSeconds and WaitUntil hold a routine back here; any other yielded value,
            // such as a nested Coroutine or an AsyncOperation, resumes it the next frame, whereas
            // Unity waits for that routine or load to finish.
            return true;
        }

        /// <summary>Copies an object with its children and components; references inside the copy point into it.</summary>
        internal static T Clone<T>(T original) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Deferred(() =>
            {
                CloneTree(ObjectOf(original), map);
                foreach (Component c in map.Values.OfType<Component>())
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            Object value = f.GetValue(c) as Object, copy;
                            if (!(value is null) && map.TryGetValue(value, out copy))
                                f.SetValue(c, copy);
                        }
            });
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.SetActive(source.activeSelf);
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                // Components are copied member by member, so lists and arrays end up shared
                // between the original and the copy, and private fields are copied too; Unity
                // deep-copies serialized fields only.
                Component copy = (Component)c.CloneShallow();
                MonoBehaviour b = copy as MonoBehaviour;
                if (b != null)
                {
                    b.awoken = b.started = false;
                    b.routines = new List<Coroutine>();
                }
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }
    }
}
