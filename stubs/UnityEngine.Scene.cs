// Stand-in for the Unity engine, which cannot be had here; not the engine itself. This file holds
// the scene's objects, their components and the frame loop that runs the scripts in src/ (Awake,
// Start, Update, OnGUI), with only the members that src/, the iTween replacement and example/ call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// Unity's part: the objects of the one scene there is, and the loop that runs each frame.
    /// </summary>
    public static class Engine {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();

        /// <summary>
        /// What the last frame's OnGUI calls drew, one line per text.
        /// </summary>
        public static string screen { get; private set; } = string.Empty;

        public static void Clear() {
            objects.Clear();
            scripts.Clear();
            screen = string.Empty;
            GUI.drawn.Clear();
            Input.held.Clear();
            Input.heldLastFrame.Clear();
            Input.axes.Clear();
        }

        /// <summary>
        /// Runs one frame: Start for the scripts that have not started yet, then Update and OnGUI,
        /// each in the order the scripts were added. A script added during the frame starts in the
        /// next. The screen is printed when its text differs from the last frame's.
        /// </summary>
        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            MonoBehaviour[] running = scripts.ToArray();
            foreach (MonoBehaviour script in running) {
                if (!script.started && !script.destroyed) {
                    script.started = true;
                    script.Call("Start");
                }
            }
            CallAll(running, "Update");
            CallAll(running, "OnGUI");

            string text = string.Join("\n", GUI.drawn);
            GUI.drawn.Clear();
            if (text != screen) {
                screen = text;
                Console.WriteLine("[screen]\n" + text);
            }
            Input.heldLastFrame.Clear();
            Input.heldLastFrame.UnionWith(Input.held);
        }

        private static void CallAll(MonoBehaviour[] running, string methodName) {
            foreach (MonoBehaviour script in running) {
                if (!script.destroyed) {
                    script.Call(methodName);
                }
            }
        }
    }

    public class GameObject {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        /// <summary>
        /// The new object joins the scene at the origin.
        /// </summary>
        public GameObject(string name) {
            this.name = name;
            transform = new Transform(this);
            Engine.objects.Add(this);
        }

        public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }

        public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }

        public Component GetComponent(Type type) {
            return components.Find(type.IsInstanceOfType);
        }

        /// <summary>
        /// A script's Awake runs at once; its Start waits for the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour script = component as MonoBehaviour;
            if (script != null) {
                Engine.scripts.Add(script);
                script.Call("Awake");
            }
            return component;
        }

        internal void RemoveComponent(Component component) {
            components.Remove(component);
            MonoBehaviour script = component as MonoBehaviour;
            if (script != null) {
                Engine.scripts.Remove(script);
                script.destroyed = true;
            }
        }

        /// <summary>
        /// Calls the method of that name, public or private and without parameters, on each
        /// script of this object.
        /// </summary>
        public void SendMessage(string methodName) {
            foreach (Component component in components.ToArray()) {
                MonoBehaviour script = component as MonoBehaviour;
                if (script != null) {
                    script.Call(methodName);
                }
            }
        }

        public static GameObject Find(string name) {
            return Engine.objects.Find(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return Engine.objects.Find(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.objects.FindAll(o => o.tag == tag).ToArray();
        }
    }

    public class Component {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public Animation animation { get { return gameObject.animation; } }

        public Camera camera { get { return gameObject.camera; } }

        public Component GetComponent(Type type) {
            return gameObject.GetComponent(type);
        }
    }

    public class MonoBehaviour : Component {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool started;
        internal bool destroyed;

        /// <summary>
        /// Calls this script's method of that name, if it has one.
        /// </summary>
        internal void Call(string methodName) {
            MethodInfo method;
            if (!methods.TryGetValue((GetType(), methodName), out method)) {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                             null, Type.EmptyTypes, null);
                methods[(GetType(), methodName)] = method;
            }
            if (method != null) {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public enum Space {
        World,
        Self
    }

    /// <summary>
    /// Position and rotation, kept relative to the parent so that a child moves and turns with it.
    /// There is no scale.
    /// </summary>
    public class Transform : Component {
        private Vector3 localPosition;
        private Quaternion localRotation = Quaternion.identity;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        internal Transform(GameObject gameObject) {
            this.gameObject = gameObject;
        }

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 localEulerAngles {
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null) {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null) {
                    value.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>
        /// Turns about the axis in the object's own space, as Unity's default Space.Self does.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>
        /// Moves by the translation in the object's own space, as Unity's default Space.Self does,
        /// or as it stands with Space.World.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
            position = position + (relativeTo == Space.World ? translation : rotation * translation);
        }

        public void LookAt(Transform target) {
            LookAt(target.position);
        }

        /// <summary>
        /// Turns forward towards the point, with up kept towards world up (no roll).
        /// </summary>
        public void LookAt(Vector3 worldPosition) {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }
}
