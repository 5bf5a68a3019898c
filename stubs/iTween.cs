// Small working replacement for iTween, the tweening library, which no registry serves: the calls
// that src/ makes. Each tween is a component on the moved object, run by the frames, that goes
// linearly over "time" seconds and then sends "oncomplete" by name to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { linear }

    private enum Kind { Position, Rotation, Scale }

    private Kind kind;
    // The start value, then each point to pass through; every leg takes the same time.
    private Vector3[] points;
    private float time;
    private float elapsed;
    private string oncomplete;
    private GameObject oncompletetarget;

    public static Hashtable Hash(params object[] args) {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) {
        Vector3[] path = args.Contains("path") ? (Vector3[])args["path"] : new[] { (Vector3)args["position"] };
        Launch(target, Kind.Position, target.transform.position, path, args);
    }

    public static void MoveBy(GameObject target, Hashtable args) {
        Launch(target, Kind.Position, target.transform.position, new[] { target.transform.position + (Vector3)args["amount"] }, args);
    }

    public static void RotateTo(GameObject target, Hashtable args) {
        Launch(target, Kind.Rotation, target.transform.eulerAngles, new[] { (Vector3)args["rotation"] }, args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) {
        Launch(target, Kind.Scale, target.transform.localScale, new[] { scale }, Hash("time", time));
    }

    /// <summary>
    /// Starts at scale and returns to the object's own.
    /// </summary>
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) {
        Vector3 own = target.transform.localScale;
        target.transform.localScale = scale;
        Launch(target, Kind.Scale, scale, new[] { own }, Hash("time", time));
    }

    private static void Launch(GameObject target, Kind kind, Vector3 from, Vector3[] to, Hashtable args) {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.points = new Vector3[to.Length + 1];
        tween.points[0] = from;
        to.CopyTo(tween.points, 1);
        tween.time = (float)args["time"];
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
    }

    private void Update() {
        elapsed += Time.deltaTime;
        float legs = (time > 0 ? Math.Min(elapsed / time, 1) : 1) * (points.Length - 1);
        int leg = Math.Min((int)legs, points.Length - 2);
        Vector3 value = Vector3.Lerp(points[leg], points[leg + 1], legs - leg);
        if (kind == Kind.Position) {
            transform.position = value;
        } else if (kind == Kind.Rotation) {
            transform.eulerAngles = value;
        } else {
            transform.localScale = value;
        }
        if (elapsed >= time) {
            Destroy(this);
            if (oncomplete != null) {
                oncompletetarget.SendMessage(oncomplete);
            }
        }
    }
}
