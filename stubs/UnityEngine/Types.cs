// Plain stand-in for the Unity engine's values, input, camera, resources and components, with only
// the members that src/ and the start call. 2D physics and rendering are not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 up { get { return new Vector2(0, 1); } }

        public static Vector2 operator -(Vector2 v) { return new Vector2(-v.x, -v.y); }
        public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
        public static Vector2 operator *(float d, Vector2 v) { return v * d; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
        public static Vector3 operator *(float d, Vector3 v) { return v * d; }

        public static float Distance(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            return a + (b - a) * t;
        }
    }

    /// <summary>
    /// Kept as Euler angles in degrees, each in [0, 360).
    /// </summary>
    public struct Quaternion {
        internal readonly Vector3 euler;

        internal Quaternion(Vector3 angles) {
            euler = new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));
        }

        public static Quaternion identity { get { return new Quaternion(); } }

        private static float Wrap(float angle) {
            return ((angle % 360) + 360) % 360;
        }

        /// <summary>
        /// Turns v as Unity does: about z, then x, then y.
        /// </summary>
        internal Vector3 Rotate(Vector3 v) {
            double z = euler.z * Math.PI / 180, x = euler.x * Math.PI / 180, y = euler.y * Math.PI / 180;
            double x1 = v.x * Math.Cos(z) - v.y * Math.Sin(z), y1 = v.x * Math.Sin(z) + v.y * Math.Cos(z);
            double y2 = y1 * Math.Cos(x) - v.z * Math.Sin(x), z2 = y1 * Math.Sin(x) + v.z * Math.Cos(x);
            return new Vector3((float)(x1 * Math.Cos(y) + z2 * Math.Sin(y)), (float)y2, (float)(z2 * Math.Cos(y) - x1 * Math.Sin(y)));
        }
    }

    public struct Bounds {
        private Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) {
            this.center = center;
            this.size = size;
        }

        public bool Contains(Vector3 point) {
            return Math.Abs(point.x - center.x) <= size.x / 2 && Math.Abs(point.y - center.y) <= size.y / 2
                && Math.Abs(point.z - center.z) <= size.z / 2;
        }
    }

    public static class Mathf {
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) {
            return random.Next(min, max);
        }
    }

    public static class Time {
        /// <summary>
        /// These are plain writable fields set by Scene.Frame, whereas Unity's Time.deltaTime and
        /// Time.time are read-only properties kept by the engine.
        /// </summary>
        public static float deltaTime;
        public static float time;
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Errors go to standard output behind an "Error: " prefix, which the server test searches
        /// for; Unity writes them to its own log instead.
        /// </summary>
        public static void LogError(object message) {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Screen {
        /// <summary>
        /// The screen is fixed at 1920 by 1080 in this stub, while Unity reports the real window
        /// size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public enum TouchPhase { Moved }

    public struct Touch {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// There are no devices: the start sets the axes, the held buttons and the mouse buttons
    /// pressed on the coming frame. There are no touches.
    /// </summary>
    public static class Input {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();

        public static int touchCount { get { return 0; } }

        public static float GetAxis(string axisName) {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static bool GetButton(string buttonName) {
            return buttons.Contains(buttonName);
        }

        public static bool GetMouseButtonDown(int button) {
            return mouseButtonsDown.Contains(button);
        }

        public static Touch GetTouch(int index) {
            throw new ArgumentOutOfRangeException("index", "there are no touches");
        }

        internal static void Clear() {
            axes.Clear();
            buttons.Clear();
            mouseButtonsDown.Clear();
        }
    }

    /// <summary>
    /// Orthographic and unturned, looking along z; the aspect is the screen's.
    /// </summary>
    public class Camera : Component {
        public float orthographicSize = 5;

        /// <summary>
        /// Returns the first Camera component in the scene, whatever its tag, whereas Unity's
        /// Camera.main looks for an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main {
            get { return FindObjectOfType<Camera>(); }
        }

        public float aspect {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) * Screen.width + Screen.width / 2f,
                               d.y / (2 * orthographicSize) * Screen.height + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return transform.position + new Vector3((position.x - Screen.width / 2f) / Screen.width * 2 * orthographicSize * aspect,
                                                    (position.y - Screen.height / 2f) / Screen.height * 2 * orthographicSize, position.z);
        }
    }

    /// <summary>
    /// Loads the prefabs that the start made with Scene.Prefab.
    /// </summary>
    public static class Resources {
        public static Object Load(string path) {
            GameObject prefab;
            return Scene.prefabs.TryGetValue(path, out prefab) ? prefab : null;
        }

        public static T Load<T>(string path) where T : Object {
            return Load(path) as T;
        }
    }

    /// <summary>
    /// The art is a blank placeholder of 1 by 1 units, scaled by localScale.
    /// </summary>
    public class SpriteRenderer : Component {
        public int sortingOrder;

        public Bounds bounds {
            get { return new Bounds(transform.position, new Vector3(transform.localScale.x, transform.localScale.y, 0)); }
        }
    }

    public class Animator : Component {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Only records the value; no state machine reacts to it, unlike Unity's Animator.
        /// </summary>
        public void SetBool(string name, bool value) {
            bools[name] = value;
        }
    }

    public class TextMesh : Component {
        public string text;
    }

    public class Collider2D : Component {
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component {
        /// <summary>
        /// Fields only: nothing here moves a body under gravity or mass, unlike Unity's 2D physics.
        /// </summary>
        public float mass = 1;
        public float gravityScale = 1;
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }
}
