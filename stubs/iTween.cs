// Replacement for iTween, the tweening library that src/ calls and that no registry serves: a small
// working version written from its callers. MoveTo really moves an object along a path's nodes, a
// straight line from node to node; iTweenPath holds the scene's named paths.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A running move: the script that MoveTo adds to the object it moves.
/// </summary>
public class iTween : MonoBehaviour {
    public enum EaseType {
        linear
    }

    public enum LoopType {
        none,
        loop
    }

    private Vector3[] nodes;
    private Vector3[] points;
    private int segment;
    private float travelled;
    private float speed;
    private bool orientToPath;
    private bool loop;
    private string onComplete;

    /// <summary>
    /// Moves target each frame from where it stands through the nodes of args["path"] at
    /// args["speed"] units a second, facing along the path with "orienttopath". At the end it
    /// sends args["oncomplete"] to target; with looptype loop it starts over from the first node
    /// instead and never completes. A new move replaces the running one; without a path there is
    /// nothing to do. The ease is always linear.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args) {
        Vector3[] path = args["path"] as Vector3[];
        if (path == null) {
            return;
        }
        iTween tween = target.GetComponent(typeof(iTween)) as iTween;
        if (tween == null) {
            tween = target.AddComponent<iTween>();
        }
        tween.nodes = path;
        tween.points = new Vector3[path.Length + 1];
        tween.points[0] = target.transform.position;
        path.CopyTo(tween.points, 1);
        tween.segment = 0;
        tween.travelled = 0;
        tween.speed = Convert.ToSingle(args["speed"]);
        tween.orientToPath = true.Equals(args["orienttopath"]);
        tween.loop = LoopType.loop.Equals(args["looptype"]);
        tween.onComplete = args["oncomplete"] as string;
    }

    /// <summary>
    /// Ends the object's running move where it stands, without its oncomplete.
    /// </summary>
    public static void Stop(GameObject target) {
        iTween tween = target.GetComponent(typeof(iTween)) as iTween;
        if (tween != null) {
            target.RemoveComponent(tween);
        }
    }

    void Update() {
        travelled += speed * Time.deltaTime;
        for (; segment < points.Length - 1; segment++) {
            Vector3 from = points[segment];
            Vector3 to = points[segment + 1];
            float length = Vector3.Distance(from, to);
            if (travelled < length) {
                transform.position = from + (to - from) * (travelled / length);
                if (orientToPath) {
                    transform.LookAt(to);
                }
                return;
            }
            travelled -= length;
        }
        transform.position = points[points.Length - 1];
        if (loop) {
            points = nodes;
            segment = 0;
            return;
        }
        Stop(gameObject);
        if (onComplete != null) {
            gameObject.SendMessage(onComplete);
        }
    }
}

/// <summary>
/// A named path that the scene holds: the nodes, in world space, that iTween.MoveTo runs through.
/// </summary>
public class iTweenPath : MonoBehaviour {
    public string pathName;
    public Vector3[] nodes;

    /// <summary>
    /// The nodes of the scene's path with that name, or null when the scene has none.
    /// </summary>
    public static Vector3[] GetPath(string requestedName) {
        foreach (GameObject o in Engine.objects) {
            iTweenPath path = o.GetComponent(typeof(iTweenPath)) as iTweenPath;
            if (path != null && path.pathName == requestedName) {
                return path.nodes;
            }
        }
        return null;
    }
}
