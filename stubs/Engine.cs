// Stand-in for the Unity engine, written for this project: frames and their messages, time, input,
// physics contacts and scenes. The host (example/, the tests) registers scenes, holds keys and runs
// frames through Engine. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<(int index, bool additive, AsyncOperation op)> loads = new List<(int, bool, AsyncOperation)>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly Scene kept = new Scene { name = "DontDestroyOnLoad", buildIndex = -1 };
        internal static Scene active, target;
        static int frameCount;

        // Scenes in build order: a name and the code that builds its objects.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // An object outside any scene: no messages and no physics until instantiated.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        // Sets a field by name, as loading a scene fills [SerializeField] fields.
        public static T Set<T>(this T component, string field, object value)
        {
            Fields(component.GetType()).First(f => f.Name == field).SetValue(component, value);
            return component;
        }

        // Clears every object, scene, key and pref, and time, gravity and quit, for a new run in the same process.
        public static void Reset()
        {
            objects.ToList().ForEach(Remove);
            scenes.Clear(); loads.Clear(); routines.Clear(); doomed.Clear(); contacts.Clear();
            active = target = default;
            Time.time = 0;
            Time.timeScale = 1;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Input.Reset();
            PlayerPrefs.UseFile(null);
            Application.quitCalled = false;
        }

        // One frame of the given length: a pending scene load, Start, physics, Update, coroutines,
        // LateUpdate, then the destroyed objects go.
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            while (loads.Count > 0)
            {
                var load = loads[0];
                loads.RemoveAt(0);
                Build(load.index, load.additive, load.op);
            }
            foreach (var m in Behaviours())
                if (!m.started && Live(m)) { m.started = true; Call(m, "Start"); }
            // Physics steps once per frame with the frame's scaled delta, unlike Unity, which runs
            // it at a fixed timestep, zero or more times per frame.
            Step();
            foreach (var m in Behaviours()) if (m.started && Live(m)) Call(m, "Update");
            // A coroutine is resumed with no check that its object is active or its behaviour
            // enabled, unlike Unity, which stops a behaviour's coroutines when its GameObject is
            // deactivated.
            foreach (var co in routines.ToList())
                if (co.owner == null) routines.Remove(co);
                else if (frameCount > co.frame && Time.time >= co.resumeAt) Resume(co);
            foreach (var m in Behaviours()) if (m.started && Live(m)) Call(m, "LateUpdate");
            doomed.ToList().ForEach(Remove);
            doomed.Clear();
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null; type = type.BaseType)
                foreach (var f in type.GetFields(Members)) yield return f;
        }

        internal static void Place(GameObject go)
        {
            go.placed = true;
            go.scene = target;
            objects.Add(go);
            if (go.active) go.components.ToList().ForEach(Wake);
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour m && !m.awake) { m.awake = true; Call(m, "Awake"); }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Resume(co);
            return co;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much scaled time.
        static void Resume(Coroutine co)
        {
            if (!co.routine.MoveNext()) { routines.Remove(co); return; }
            co.frame = frameCount;
            // Any other yielded value waits just one frame, unlike Unity, which waits for a
            // yielded coroutine, enumerator or AsyncOperation to finish.
            co.resumeAt = Time.time + (co.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void Load(int index, bool additive, AsyncOperation op)
        {
            if (index < 0 || index >= scenes.Count) Debug.LogWarning("No scene " + index + " in the build");
            else loads.Add((index, additive, op));
        }

        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        static void Build(int index, bool additive, AsyncOperation op)
        {
            var scene = new Scene { name = scenes[index].name, buildIndex = index };
            if (!additive)
            {
                objects.Where(o => o.scene.name != kept.name).ToList().ForEach(Remove);
                active = scene;
            }
            target = scene;
            scenes[index].build();
            target = active;
            if (op != null) op.isDone = true;
        }

        /// <summary>
        /// Removal sends no OnDisable or OnDestroy, unlike Unity, which calls them on the
        /// behaviours it destroys.
        /// </summary>
        static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is GameObject go)
            {
                objects.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
        }

        internal static T[] Find<T>() => objects.Where(o => o.active).SelectMany(o => o.components).OfType<T>().ToArray();

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour m) => m.enabled && !m.doomed && m.gameObject.active && !m.gameObject.doomed;

        // Finds a message by name, private or public, on the class or a base class.
        static void Call(MonoBehaviour m, string message, params object[] args)
        {
            if (!messages.TryGetValue((m.GetType(), message), out var method))
            {
                for (var t = m.GetType(); method == null && t != null; t = t.BaseType) method = t.GetMethod(message, Members);
                messages[(m.GetType(), message)] = method;
            }
            // As in the engine, a script's exception is logged and the frame goes on.
            try { method?.Invoke(m, args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        static void Send(GameObject go, string message, object arg)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList()) if (Live(m)) Call(m, message, arg);
        }

        // Gravity on rigidbodies, then the contacts that begin: two enabled colliders within reach.
        static void Step()
        {
            foreach (var body in objects.Where(o => o.active).SelectMany(o => o.components.OfType<Rigidbody>()).Where(b => !b.isKinematic).ToList())
            {
                body.velocity += Physics.gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var colliders = objects.Where(o => o.active && !o.doomed).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Contacts need no Rigidbody, unlike Unity, where a pair sends contact
                    // messages only when at least one of them has a Rigidbody.
                    if (a.gameObject == b.gameObject || Vector3.Distance(a.transform.position, b.transform.position) > Reach(a) + Reach(b)) continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            // Only enter messages exist here, and a pair that parts is dropped without a message,
            // whereas Unity also sends Stay and Exit messages.
            contacts = touching;
        }

        static float Reach(Collider c) => c.radius * Mathf.Abs(c.transform.localScale.x);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public enum KeyCode { None, Space, Escape, R, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow }

    // The host holds and lets go of keys; a key held anew is down on the next frame only.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static int touchCount { get; set; }

        public static void Hold(KeyCode key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); down.Clear();
            touchCount = 0;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// The axis jumps straight to -1, 0 or 1, and an unknown name gives 0, unlike Unity, whose
        /// GetAxis eases toward the input and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A)
            : axisName == "Vertical" ? Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S) : 0;

        static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2) =>
            (GetKey(plus) || GetKey(plus2) ? 1 : 0) - (GetKey(minus) || GetKey(minus2) ? 1 : 0);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    // A load takes effect at the next frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex, false, null);
        public static void LoadScene(string sceneName) => LoadScene(Engine.IndexOf(sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Engine.Load(Engine.IndexOf(sceneName), mode == LoadSceneMode.Additive, op);
            return op;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.scene = scene;
        public static Scene GetActiveScene() => Engine.active;
    }
}
