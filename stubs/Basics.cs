// Stand-in for the game engine: maths, time, input, animator, audio, UI and logging, as far as the scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right => new Vector2(1f, 0f);
        public static Vector2 down => new Vector2(0f, -1f);
        public float magnitude => MathF.Sqrt(x * x + y * y);

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    // Only the turn about z counts in 2D.
    public struct Quaternion {
        internal float z;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
    }

    public static class Mathf {
        public static float Abs(float f) => Math.Abs(f);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Space, Z, X, Alpha1, Alpha2, Alpha3 }

    public static class Input {
        public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
    }

    public class Animator : Component {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class AudioSource : Component {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets isPlaying, which then stays true for good; in Unity isPlaying goes back
        /// to false once the clip has finished.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class CanvasGroup : Component {
        public float alpha = 1f;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Quit only records the request; Unity closes the running player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }
}
