// Stand-in for the game engine: objects, components and behaviours, kept live by the Host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        // The removal takes effect at the end of the frame in which the delay runs out.
        public static void Destroy(Object obj, float t = 0f) {
            if (obj is GameObject g) g.removeAt = Math.Min(g.removeAt, Host.now + t);
        }

        // A live copy: a new transform at the given place, the other components copied field by field.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            foreach (var c in original.components) {
                if (!(c is Transform)) copy.Attach(c.Copy());
            }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Component {
            foreach (var g in Host.objects) {
                var c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }
    }

    public class GameObject : Object {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal double removeAt = double.PositiveInfinity;

        // A new object lives in the active scene.
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live) {
            this.name = name;
            transform = AddComponent<Transform>();
            if (live) Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() where T : Component {
            foreach (var c in components) {
                if (c is T t) return t;
            }
            return null;
        }

        public static GameObject Find(string name) => Host.objects.Find(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(g => g.tag == tag);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component {
        public void Invoke(string methodName, float time) => Host.Schedule(this, time, () => Host.Send(this, methodName), methodName);

        public bool IsInvoking(string methodName) => Host.Pending(this, methodName);

        // Runs to the first yield now; WaitForSeconds resumes it that much later, anything else next frame.
        public void StartCoroutine(IEnumerator routine) {
            if (routine.MoveNext()) Host.Schedule(this, (routine.Current as WaitForSeconds)?.seconds ?? 0f, () => StartCoroutine(routine));
        }
    }

    // Positions are world positions: a parent does not move its children.
    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;

        public Vector3 right => new Vector3(MathF.Cos(rotation.z * MathF.PI / 180f), MathF.Sin(rotation.z * MathF.PI / 180f), 0f);
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }
}
