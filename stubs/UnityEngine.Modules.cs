// Stand-in for the Unity engine's modules, which cannot be had here: time, input, screen, cameras,
// animation, physics, the debug log and the GUI. It renders nothing: what the GUI draws is kept as
// text (Engine prints it), input answers from state that the caller of the frame loop sets, and
// physics knows only axis-aligned box colliders. Only the members that src/ and example/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public static class Time {
        /// <summary>
        /// Seconds since the last frame, set by Engine.Frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode {
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input {
        /// <summary>
        /// The keys held this frame and the axes' values, set by the caller of the frame loop.
        /// </summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) {
            return held.Contains(key);
        }

        /// <summary>
        /// True on the first frame that the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) {
            return held.Contains(key) && !heldLastFrame.Contains(key);
        }

        public static float GetAxis(string axisName) {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }
    }

    public static class Screen {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public class Camera : Component {
        public float fieldOfView = 60.0f;
        public float nearClipPlane = 0.3f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The camera on the object tagged "MainCamera".
        /// </summary>
        public static Camera main {
            get {
                GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
                return mainCamera == null ? null : mainCamera.camera;
            }
        }
    }

    /// <summary>
    /// Plays clips by name. There is no art, so a clip has no length: a queued clip starts at once,
    /// as if the ones playing had ended.
    /// </summary>
    public class Animation : Component {
        public readonly List<string> playing = new List<string>();

        public void PlayQueued(string animation) {
            playing.Clear();
            playing.Add(animation);
        }

        public void Stop(string name) {
            playing.Remove(name);
        }
    }

    public class Collider : Component {
    }

    /// <summary>
    /// An axis-aligned box of the given size around the object's position plus center.
    /// </summary>
    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit {
        public float distance;
        public Collider collider;
    }

    public static class Physics {
        /// <summary>
        /// Finds the nearest box collider that the line from start to end enters; hitInfo.distance
        /// is measured from start. A box that the line starts inside is not hit.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) {
            hitInfo = new RaycastHit();
            Vector3 line = end - start;
            foreach (GameObject o in Engine.objects) {
                BoxCollider box = o.GetComponent(typeof(BoxCollider)) as BoxCollider;
                if (box == null) {
                    continue;
                }
                Vector3 min = o.transform.position + box.center - box.size / 2;
                Vector3 max = min + box.size;
                float enter = 0, exit = 1;
                Clip(start.x, line.x, min.x, max.x, ref enter, ref exit);
                Clip(start.y, line.y, min.y, max.y, ref enter, ref exit);
                Clip(start.z, line.z, min.z, max.z, ref enter, ref exit);
                float distance = enter * line.magnitude;
                if (enter > 0 && enter <= exit && (hitInfo.collider == null || distance < hitInfo.distance)) {
                    hitInfo.distance = distance;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Narrows [enter, exit], the part of the line inside the box, by one axis' slab.
        /// </summary>
        private static void Clip(float start, float line, float min, float max, ref float enter, ref float exit) {
            if (line == 0) {
                if (start < min || start > max) {
                    exit = -1;
                }
                return;
            }
            float t1 = (min - start) / line;
            float t2 = (max - start) / line;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing: there is no renderer.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color)) {
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
    }

    public struct Rect {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public enum TextAnchor {
        MiddleCenter
    }

    public class Texture {
    }

    public class GUIStyle {
        public TextAnchor alignment;

        public GUIStyle() {
        }

        public GUIStyle(GUIStyle other) {
            alignment = other.alignment;
        }
    }

    public class GUISkin {
        public GUIStyle textField = new GUIStyle();
    }

    /// <summary>
    /// Keeps the text that is drawn instead of rendering it; Engine.Frame collects a frame's text.
    /// </summary>
    public static class GUI {
        internal static readonly List<string> drawn = new List<string>();

        public static Color backgroundColor;
        public static Color color;
        public static readonly GUISkin skin = new GUISkin();

        public static void BeginGroup(Rect position) {
        }

        public static void EndGroup() {
        }

        public static string TextField(Rect position, string text, GUIStyle style) {
            drawn.Add(text);
            return text;
        }
    }

    public static class GUILayout {
        public static void Label(string text) {
            GUI.drawn.Add(text);
        }
    }
}
