// Stand-in for the iTween tween library: each call adds a tween component to the object, which
// the frame loop runs with Time.deltaTime; callbacks go by SendMessage, without a receiver needed.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three ease names exist here, so Enum.Parse in Launch throws for any other name that
    /// iTween itself accepts.
    /// </summary>
    public enum EaseType { linear, easeInOutQuad, easeOutCubic }

    enum Kind { Move, Rotate, Scale, Value }

    Hashtable args;
    Kind kind;
    EaseType ease;
    bool loop, local;
    float duration, elapsed;
    Vector3 from, to;
    Vector3[] path;

    /// <summary>Pairs of key and value; keys are matched without regard to case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, 0); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, -1); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, 2); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, 0); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, 0); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, 0); }

    // mode 0: to the given values; -1: from them back to where the object is; 2: by them.
    static void Launch(GameObject target, Hashtable args, Kind kind, int mode)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.kind = kind;
        tween.local = args["islocal"] is bool l && l;
        tween.loop = string.Equals(args["looptype"] as string, "loop", StringComparison.OrdinalIgnoreCase);
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        object ease = args["easetype"];
        // With no easetype this stub eases linearly, while iTween defaults to easeOutExpo; the
        // stub also never reads keys such as delay or oncompleteparams, so its tweens start at
        // once and oncomplete gets null.
        tween.ease = ease is string name ? (EaseType)Enum.Parse(typeof(EaseType), name, true) : ease is EaseType e ? e : EaseType.linear;
        tween.path = args["path"] as Vector3[];

        Vector3 now = kind == Kind.Value ? new Vector3(Convert.ToSingle(args["from"]), 0, 0) : tween.Now();
        Vector3 given = new Vector3(Get(args, "x", mode == 2 ? 0 : now.x), Get(args, "y", mode == 2 ? 0 : now.y), Get(args, "z", mode == 2 ? 0 : now.z));
        if (kind == Kind.Value) given = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
        tween.from = mode == -1 ? given : now;
        tween.to = mode == -1 ? now : mode == 2 ? now + given : given;
        // A tween of time 0 takes its target at once and ends there.
        tween.Place(tween.duration > 0 ? 0 : 1);
        if (tween.duration <= 0) tween.Complete();
    }

    static float Get(Hashtable args, string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

    Vector3 Now()
    {
        if (kind == Kind.Rotate) return local ? transform.localEulerAngles : transform.eulerAngles;
        if (kind == Kind.Scale) return transform.localScale;
        return local ? transform.localPosition : transform.position;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        Place(Mathf.Clamp01(elapsed / duration));
        if (elapsed < duration) return;
        if (loop)
        {
            elapsed = 0;
            Place(0);
        }
        else Complete();
    }

    void Place(float t)
    {
        float p = Eased(t);
        Vector3 v = path != null ? AlongPath(p) : from + (to - from) * p;
        switch (kind)
        {
            case Kind.Move: if (local) transform.localPosition = v; else transform.position = v; break;
            case Kind.Rotate: if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
            case Kind.Scale: transform.localScale = v; break;
            case Kind.Value: Notify("onupdate", v.x); break;
        }
    }

    float Eased(float t)
    {
        switch (ease)
        {
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
            case EaseType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
            default: return t;
        }
    }

    // Along the path's straight segments, at the share p of its whole length.
    Vector3 AlongPath(float p)
    {
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
        float left = p * total;
        for (int i = 1; i < path.Length; i++)
        {
            float d = Vector3.Distance(path[i - 1], path[i]);
            if (left <= d && d > 0) return path[i - 1] + (path[i] - path[i - 1]) * (left / d);
            left -= d;
        }
        return path[path.Length - 1];
    }

    void Complete()
    {
        enabled = false;
        Destroy(this);
        Notify("oncomplete", null);
    }

    void Notify(string key, object value)
    {
        if (!(args[key] is string method)) return;
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }
}
