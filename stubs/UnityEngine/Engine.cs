// Stand-in for the Unity engine's player loop: the world's objects, one frame at a time (Start
// once, then FixedUpdate and Update, then destroys and scene loads), and Time, Input, KeyCode,
// Cursor and Debug. play/ drives it; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(Object target, float time)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;

        // Root GameObjects of the scene in creation order, for play's show and inspect.
        public static IEnumerable<GameObject> SceneRoots
        {
            get { return objects.Where(go => go.InScene && go.transform.parent == null).ToList(); }
        }

        public static IEnumerable<GameObject> Children(GameObject go)
        {
            return go.transform.children.Select(t => t.gameObject).ToList();
        }

        public static IEnumerable<Component> ComponentsOf(GameObject go)
        {
            return go.components.ToList();
        }

        // A prefab asset: it and its children get no messages, are not found, hit or spawned, and
        // survive scene loads; Instantiate makes scene objects of it.
        public static GameObject MakeAsset(GameObject go)
        {
            go.asset = true;
            return go;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            // Delivered as the frame begins: what the callbacks make starts in this frame.
            Steamworks.SteamService.DeliverDue();
            frame++;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour b && !b.started && b.created < frame && IsLive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Broadcast("FixedUpdate");
            Broadcast("Update");
            EndOfFrame();
            Input.Clear();
        }

        static bool IsLive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.IsAsset;
        }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour b && b.started && IsLive(b))
                    Send(b, message);
        }

        static void Send(MonoBehaviour target, string message)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method != null)
                Call(() => method.Invoke(target, null));
        }

        // Runs an action as Unity runs a message: an exception is printed as the console shows it
        // and the frame goes on.
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
                Console.WriteLine(e.GetType().Name + ": " + e.Message + (where == "" ? "" : "\n  " + where));
            }
        }

        static void EndOfFrame()
        {
            foreach ((Object target, float time) entry in pendingDestroys.ToList())
                if (entry.time <= Time.time + 1e-4f)
                {
                    pendingDestroys.Remove(entry);
                    Remove(entry.target);
                }
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void Remove(Object target)
        {
            if (target.destroyed)
                return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    Remove(child.gameObject);
                foreach (Component c in go.components.ToList())
                    RemoveComponent(c);
                go.transform.SetParent(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (!(target is Transform))
                RemoveComponent((Component)target);
        }

        static void RemoveComponent(Component c)
        {
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            components.Remove(c);
            c.OnRemoved();
        }

        // Unloads the scene: every scene object not kept by DontDestroyOnLoad goes.
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && !go.kept && !go.asset)
                    Remove(go);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step, unlike Unity, where deltaTime is the measured length of the last frame;
        /// each Frame here also sends FixedUpdate exactly once, where Unity runs it as many times
        /// as fixedDeltaTime fits into the elapsed time.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
    }

    /// <summary>
    /// Only these keys exist, numbered from zero, unlike Unity's KeyCode, where each key has its
    /// own fixed value, such as 27 for Escape.
    /// </summary>
    public enum KeyCode
    {
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        B, E, F, G, X,
        Escape
    }

    // What play set for this one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouseDown;

        public static Vector2 mouseScrollDelta { get; private set; }
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// An axis not set this frame gives 0 here, while Unity throws for an axis name that is not
        /// set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        /// <summary>
        /// Only the left button can ever be down here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static void Press(KeyCode key) { keysDown.Add(key); }
        public static void Click() { mouseDown = true; }

        public static void Move(float dx, float dy)
        {
            axes["Mouse X"] = dx;
            axes["Mouse Y"] = dy;
        }

        public static void Scroll(float amount)
        {
            axes["Mouse ScrollWheel"] = amount;
            mouseScrollDelta = new Vector2(0, amount);
        }

        internal static void Clear()
        {
            keysDown.Clear();
            axes.Clear();
            mouseDown = false;
            mouseScrollDelta = new Vector2(0, 0);
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        /// <summary>
        /// Only stored; unlike Unity, setting it does not lock or hide any cursor.
        /// </summary>
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        // The load is carried out at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (builders.ContainsKey(sceneName))
                pending = sceneName;
            else
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string sceneName = pending;
            pending = null;
            Engine.UnloadScene();
            builders[sceneName]();
        }
    }
}
