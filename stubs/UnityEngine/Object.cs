// Plain stand-in for the Unity engine, which can't run here: one scene of GameObjects with their
// components, and the frame that sends them messages. Only what src/ and the start call is here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        private string m_name;
        internal bool destroyed;

        public virtual string name {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return this == other as Object;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object {
            GameObject go = (GameObject)(Object)original;
            return (T)Instantiate(go, go.transform.position, go.transform.rotation);
        }

        /// <summary>
        /// Clones the GameObject's components with their field values into the scene, then sends
        /// Awake to the clone's behaviours.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1)) {
                Component copy = (Component)Activator.CreateInstance(component.GetType());
                for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        field.SetValue(copy, field.GetValue(component));
                    }
                }
                clone.Attach(copy);
            }
            foreach (MonoBehaviour behaviour in clone.components.OfType<MonoBehaviour>()) {
                Scene.Awake(behaviour);
            }
            return clone;
        }

        public static void Destroy(Object obj) {
            Scene.dying.Add(obj);
        }

        public static void DestroyObject(Object obj) {
            Destroy(obj);
        }

        /// <summary>
        /// There is one scene and no scene loads, so nothing needs keeping.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) {
        }

        public static T FindObjectOfType<T>() where T : Component {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Component {
            return Scene.objects.SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) : this(name, true) {
        }

        internal GameObject(string name, bool inScene) {
            this.name = name;
            this.inScene = inScene;
            if (inScene) {
                Scene.objects.Add(this);
            }
            Attach(new Transform());
        }

        /// <summary>
        /// Adds first the components that [RequireComponent] names and that are missing, and sends
        /// Awake when the object is in the scene.
        /// </summary>
        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type) {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true)) {
                if (!components.Any(c => require.type.IsInstanceOfType(c))) {
                    AddComponent(require.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (component is MonoBehaviour) {
                Scene.Awake((MonoBehaviour)component);
            }
            return component;
        }

        internal void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
            if (inScene && component is MonoBehaviour) {
                Scene.behaviours.Add((MonoBehaviour)component);
            }
        }

        public T GetComponent<T>() where T : Component {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name on every behaviour of this object that has one.
        /// </summary>
        public void SendMessage(string methodName) {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) {
                behaviour.Send(methodName);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform {
            get { return gameObject.transform; }
        }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;

        /// <summary>
        /// Unity's messages are found by name, private ones and those of base classes too. As in
        /// Unity, an exception is logged and the game goes on.
        /// </summary>
        internal void Send(string methodName) {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
                MethodInfo method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) {
                    try {
                        method.Invoke(this, null);
                    } catch (TargetInvocationException e) {
                        Debug.LogError(e.InnerException);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Positions are world positions; parent is kept as a reference only.
    /// </summary>
    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Vector3 eulerAngles {
            get { return rotation.euler; }
            set { rotation = new Quaternion(value); }
        }

        /// <summary>
        /// Moves in the object's own space, turned by its rotation.
        /// </summary>
        public void Translate(Vector3 translation) {
            position = position + rotation.Rotate(translation);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        public readonly Type type;

        public RequireComponent(Type type) {
            this.type = type;
        }
    }

    /// <summary>
    /// The script execution order of a class; lower runs first, and 0 is the default.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute {
        public readonly int order;

        public DefaultExecutionOrder(int order) {
            this.order = order;
        }
    }

    /// <summary>
    /// The stand-in's own: the scene that the start builds, its prefabs, and the frame.
    /// </summary>
    public static class Scene {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> dying = new List<Object>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// A GameObject outside the scene that gets no messages, loaded by Resources.Load(path).
        /// </summary>
        public static GameObject Prefab(string path) {
            GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
            prefabs[path] = prefab;
            return prefab;
        }

        /// <summary>
        /// Empties the scene, the prefabs and the engine's state, for a new game.
        /// </summary>
        public static void Clear() {
            foreach (GameObject go in objects) {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            dying.Clear();
            prefabs.Clear();
            Input.Clear();
            Time.time = 0;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        internal static void Awake(MonoBehaviour behaviour) {
            if (behaviour.gameObject.inScene) {
                behaviour.Send("Awake");
            }
        }

        /// <summary>
        /// Start on each behaviour not yet started, then Update on all, then LateUpdate on all,
        /// then the destroys due. Behaviours run in [DefaultExecutionOrder], else creation order.
        /// </summary>
        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            for (MonoBehaviour[] todo = Ordered(false); todo.Length > 0; todo = Ordered(false)) {
                foreach (MonoBehaviour behaviour in todo) {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            MonoBehaviour[] live = Ordered(true);
            foreach (MonoBehaviour behaviour in live) {
                behaviour.Send("Update");
            }
            foreach (MonoBehaviour behaviour in live) {
                behaviour.Send("LateUpdate");
            }
            while (dying.Count > 0) {
                Object obj = dying[0];
                dying.RemoveAt(0);
                if (obj.destroyed) {
                    continue;
                }
                GameObject go = obj as GameObject;
                Component[] gone = go != null ? go.components.ToArray() : new[] { (Component)obj };
                foreach (MonoBehaviour behaviour in gone.OfType<MonoBehaviour>()) {
                    behaviour.Send("OnDestroy");
                    behaviours.Remove(behaviour);
                }
                foreach (Component component in gone) {
                    component.destroyed = true;
                }
                if (go != null) {
                    go.destroyed = true;
                    objects.Remove(go);
                } else {
                    gone[0].gameObject.components.Remove(gone[0]);
                }
            }
            Input.mouseButtonsDown.Clear();
        }

        private static MonoBehaviour[] Ordered(bool started) {
            return behaviours.Where(b => b.started == started)
                .OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToArray();
        }
    }
}
