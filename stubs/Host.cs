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
        static List<(MonoBehaviour owner, double at, int frame, Action run)> timers = new List<(MonoBehaviour, double, int, Action)>();
        static int frame;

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

        public static void Collide(GameObject a, GameObject b) {
            SendAll(a, "OnCollisionEnter2D", new Collision2D { gameObject = b });
            SendAll(b, "OnCollisionEnter2D", new Collision2D { gameObject = a });
        }

        public static void Enter(GameObject a, GameObject b) => Trigger(a, b, "OnTriggerEnter2D");

        public static void Exit(GameObject a, GameObject b) => Trigger(a, b, "OnTriggerExit2D");

        static void Trigger(GameObject a, GameObject b, string message) {
            SendAll(a, message, b.GetComponent<Collider2D>());
            SendAll(b, message, a.GetComponent<Collider2D>());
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
            Predicate<(MonoBehaviour owner, double at, int frame, Action run)> due = t => t.at <= now && t.frame < frame;
            var ready = timers.FindAll(due);
            timers.RemoveAll(due);
            foreach (var t in ready) {
                if (objects.Contains(t.owner.gameObject)) t.run();
            }
            objects.RemoveAll(g => g.removeAt <= now);
        }

        public static void Run(float seconds, float dt = 0.02f) {
            for (int i = (int)Math.Round(seconds / dt); i > 0; i--) Step(dt);
        }

        internal static void Schedule(MonoBehaviour owner, float delay, Action run) => timers.Add((owner, now + delay, frame, run));

        // Message methods are private, so they are found by name.
        internal static void Send(MonoBehaviour b, string message, params object[] args) {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void SendAll(GameObject g, string message, object arg) {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, message, arg);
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
                Debug.Log("Scene is not in the build order: " + sceneBuildIndex);
                return;
            }
            Host.scene = sceneBuildIndex;
            foreach (var g in Host.objects) g.removeAt = Math.Min(g.removeAt, Host.now);
        }
    }
}
