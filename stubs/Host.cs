// Stand-in for the game engine: the host's side. It holds the live objects, runs the frame loop, delivers the
// contacts that physics would find, takes input and knows the build order of scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Host {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static double now;
        internal static string[] scenes;
        internal static int scene;
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static List<(MonoBehaviour owner, double at, int frame, Action run, string name)> timers = new List<(MonoBehaviour, double, int, Action, string)>();
        static int frame;
        // Frame times add up with rounding; a wait is over when this close to its end.
        const double Slack = 1e-4;

        // A fresh world: no objects, time zero, the given scene active.
        public static void Begin(string[] buildOrder, string startScene) {
            objects.Clear();
            started.Clear();
            timers.Clear();
            axes.Clear();
            pressed.Clear();
            down.Clear();
            now = 0;
            frame = 0;
            Time.timeScale = 1f;
            Application.quitRequested = false;
            scenes = buildOrder;
            scene = Array.IndexOf(buildOrder, startScene);
        }

        // An object kept out of the frame loop until Instantiate copies it.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        // GetKeyDown answers true during the next frame.
        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Collide(GameObject a, GameObject b) => Contact(a, b, "OnCollisionEnter2D", g => new Collision2D { gameObject = g });

        public static void Enter(GameObject a, GameObject b) => Contact(a, b, "OnTriggerEnter2D", g => g.GetComponent<Collider2D>());

        public static void Exit(GameObject a, GameObject b) => Contact(a, b, "OnTriggerExit2D", g => g.GetComponent<Collider2D>());

        // Both objects' behaviours get the message about the other.
        static void Contact(GameObject a, GameObject b, string message, Func<GameObject, object> about) {
            foreach (var behaviour in a.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, about(b));
            foreach (var behaviour in b.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, about(a));
        }

        // One frame: Start on new behaviours, FixedUpdate and Update on all, then the timers that are due, then removals.
        public static void Step(float dt = 0.02f) {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            now += Time.deltaTime;
            (down, pressed) = (pressed, down);
            pressed.Clear();
            var live = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in live) {
                if (started.Add(b)) Send(b, "Start");
            }
            foreach (var b in live) Send(b, "FixedUpdate");
            foreach (var b in live) Send(b, "Update");
            Predicate<(MonoBehaviour owner, double at, int frame, Action run, string name)> due = t => t.at <= now + Slack && t.frame < frame;
            var ready = timers.FindAll(due);
            timers.RemoveAll(due);
            foreach (var t in ready) {
                if (objects.Contains(t.owner.gameObject)) t.run();
            }
            objects.RemoveAll(g => g.removeAt <= now + Slack);
        }

        public static void Run(float seconds) {
            for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) Step();
        }

        internal static void Schedule(MonoBehaviour owner, float delay, Action run, string name = null) => timers.Add((owner, now + delay, frame, run, name));

        internal static bool Pending(MonoBehaviour owner, string name) => timers.Exists(t => t.owner == owner && t.name == name);

        // Message methods are private, so they are found by name.
        internal static void Send(MonoBehaviour b, string message, params object[] args) {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
        public int buildIndex;
    }

    // Scene files are not written: loading a scene makes it active and removes the live objects at the end of the frame.
    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene { name = Host.scenes[Host.scene], buildIndex = Host.scene };

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(Host.scenes, sceneName));

        public static void LoadScene(int sceneBuildIndex) {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.scenes.Length) {
                Debug.Log("No such scene in the build order");
                return;
            }
            Host.scene = sceneBuildIndex;
            foreach (var g in Host.objects) g.removeAt = Math.Min(g.removeAt, Host.now);
        }
    }
}
