// Stand-in for iTween, the tweening library the scripts call (iTween.MoveTo, ScaleTo, RotateAdd,
// Stop, Count, Hash, EaseType). Written from the callers in src/: each tween is an iTween
// component on the tweened object that runs in Update on scaled time, sets the final value exactly
// at the end, sends its oncomplete message by name and then removes itself.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInExpo, easeOutExpo, easeInCubic, easeOutElastic, easeInSine, easeOutSine, easeInOutSine }

    static readonly List<iTween> running = new List<iTween>();

    string kind;          // "move", "scale" or "rotate"
    Hashtable args;       // keys in lower case
    Vector3 from, to, amount, turned;
    bool isLocal, begun, done;
    float time, delay, elapsed;
    EaseType ease;

    // Key/value pairs; keys are kept in lower case so any letter case works.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }

    // Stops and removes every tween on the object.
    public static void Stop(GameObject target)
    {
        Prune();
        foreach (iTween t in running.ToArray())
            if (t.gameObject == target)
                t.End();
    }

    // Number of tweens running (or waiting for their delay) anywhere.
    public static int Count()
    {
        Prune();
        return running.Count;
    }

    static void Prune()
    {
        running.RemoveAll(t => t == null || t.done);
    }

    static void Launch(GameObject target, Hashtable args, string kind)
    {
        if (target == null)
            return;
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in args)
            a[e.Key.ToString().ToLowerInvariant()] = e.Value;

        // A new tween of the same kind replaces the one already running on the object.
        Prune();
        foreach (iTween old in running.ToArray())
            if (old.gameObject == target && old.kind == kind)
                old.End();

        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = a;
        t.time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
        t.delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
        t.isLocal = a.ContainsKey("islocal") && Convert.ToBoolean(a["islocal"]);
        t.ease = EaseType.easeOutExpo;
        if (a["easetype"] is EaseType et)
            t.ease = et;
        else if (a["easetype"] is string name)
            t.ease = (EaseType)Enum.Parse(typeof(EaseType), name, true);
        running.Add(t);
    }

    void Begin()
    {
        begun = true;
        if (kind == "move")
        {
            from = isLocal ? transform.localPosition : transform.position;
            to = (Vector3)args["position"];
        }
        else if (kind == "scale")
        {
            from = transform.localScale;
            to = (Vector3)args["scale"];
        }
        else
        {
            amount = (Vector3)args["amount"];
        }
    }

    void Update()
    {
        if (done)
            return;
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
                return;
        }
        if (!begun)
            Begin();
        elapsed += Time.deltaTime;
        if (elapsed >= time - 1e-5f)
        {
            Apply(1f);
            Complete();
        }
        else
        {
            Apply(Ease(ease, elapsed / time));
        }
    }

    void Apply(float e)
    {
        if (kind == "rotate")
        {
            // Turns by the part of the amount not yet turned; at e = 1 the whole amount is done.
            Vector3 target = amount * e;
            transform.Rotate(target - turned);
            turned = target;
            return;
        }
        Vector3 v = e >= 1f ? to : from + (to - from) * e;
        if (kind == "scale")
            transform.localScale = v;
        else if (isLocal)
            transform.localPosition = v;
        else
            transform.position = v;
    }

    void Complete()
    {
        End();
        if (!args.ContainsKey("oncomplete"))
            return;
        GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
        if (receiver != null)
            receiver.SendMessage(args["oncomplete"].ToString(), args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    void End()
    {
        done = true;
        running.Remove(this);
        Destroy(this);
    }

    void OnDestroy()
    {
        running.Remove(this);
    }

    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutElastic:
                if (t <= 0f) return 0f;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
            default: return t;
        }
    }
}
