// A plain stand-in for the Unity engine: the frame loop, input, time and the small static classes
// the scripts call. Engine is the stand-in's own control surface, for the start and the tests.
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
        public const float step = 0.02f;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float time;
        static int frame;
        internal static string activeScene = "", pendingScene;

        public static IReadOnlyList<GameObject> Objects => scene;
        public static bool quit { get; internal set; }

        class Routine { public MonoBehaviour owner; public IEnumerator body; public float resumeAt; public int frame; }

        public static void Reset()
        {
            scene.Clear(); started.Clear(); routines.Clear(); held.Clear(); down.Clear(); axes.Clear();
            time = 0; frame = 0; activeScene = ""; pendingScene = null; quit = false;
            Time.timeScale = 1;
            Cursor.visible = true;
            SceneManager.Reset();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Step();
        }

        public static void Step()
        {
            // Every frame here lasts 0.02 s times timeScale and runs FixedUpdate once, even at
            // timeScale 0. Unity's deltaTime follows the real frame time, and its FixedUpdate runs
            // on a separate fixed clock that stops at timeScale 0.
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            frame++;
            StartAll();
            Broadcast("FixedUpdate");
            // Bodies only move by their velocity here; Unity's dynamic Rigidbody2D also falls
            // under gravity and is stopped by colliders.
            foreach (var body in Live().OfType<Rigidbody2D>())
                body.transform.position += body.velocity * Time.deltaTime;
            Broadcast("Update");
            foreach (var routine in routines.ToArray())
            {
                if (!routine.owner) routines.Remove(routine);
                else if (frame > routine.frame && time >= routine.resumeAt) Resume(routine);
            }
            down.Clear();
            if (pendingScene != null) LoadScene();
            StartAll();
        }

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        // Delivers OnCollisionEnter2D to each side, with the other's GameObject and Collider2D.
        public static void Collide(GameObject a, GameObject b)
        {
            Collision2D toA = new Collision2D(b), toB = new Collision2D(a);
            foreach (var c in a.components.ToArray()) Call(c, "OnCollisionEnter2D", toA);
            foreach (var c in b.components.ToArray()) Call(c, "OnCollisionEnter2D", toB);
        }

        // A GameObject that is not in the scene, for Instantiate to copy.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        internal static IEnumerable<GameObject> Active() => scene.Where(o => o.activeInHierarchy).ToArray();

        static Component[] Live() => Active().SelectMany(o => o.components.ToArray()).ToArray();

        static bool Running(Component c) => c && c.gameObject.activeInHierarchy;

        static void StartAll()
        {
            foreach (var c in Live()) if (Running(c) && started.Add(c)) Call(c, "Start");
        }

        static void Broadcast(string method)
        {
            foreach (var c in Live()) if (Running(c)) Call(c, method);
        }

        // Calls a method by name, public or not, as the engine does; false when there is none.
        internal static bool Call(Component c, string name, object arg = null)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            return method != null;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.resumeAt = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        // What DontDestroyOnLoad did not keep leaves the scene; then the new scene is built.
        static void LoadScene()
        {
            foreach (var o in scene.ToArray()) if (!o.Root().kept) Object.Destroy(o);
            activeScene = pendingScene;
            pendingScene = null;
            SceneManager.Loaded();
        }
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        /// <summary>
        /// The set value is returned at once, while Unity's keyboard axes ramp toward it over
        /// several frames.
        /// </summary>
        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Cursor { public static bool visible = true; }

    /// <summary>
    /// Quit only sets Engine.quit, which Program's input loop checks, whereas Unity closes the
    /// player.
    /// </summary>
    public static class Application { public static void Quit() => Engine.quit = true; }

    // The game's prefab art is not part of this project: each path gives a blank placeholder prefab.
    public static class Resources { public static Object Load(string path) => Engine.Prefab(path); }

    public class SerializeField : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
