// Plain stand-in for the iTween tweening library: the members the game calls only.
// An iTween is a component on its target that moves or scales it over its time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine, easeInOutSine, easeInBounce }
    public enum LoopType { none, loop, pingPong }
    enum Kind { Move, Scale, Punch }

    Kind kind;
    Hashtable args;
    Vector3 from, to, amount;
    float time, delay, t;
    bool isFrom, local, started, paused, back;
    /// <summary>
    /// Left at its first value when "easetype" is absent, so this stub eases linearly, unlike
    /// iTween, whose default ease is easeOutExpo.
    /// </summary>
    EaseType ease;
    LoopType loop;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // With an odd count the last argument is silently dropped here; iTween's Hash logs an
        // error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject go, Hashtable h) { Launch(go, h, Kind.Move, false); }
    public static void MoveFrom(GameObject go, Hashtable h) { Launch(go, h, Kind.Move, true); }
    public static void ScaleTo(GameObject go, Hashtable h) { Launch(go, h, Kind.Scale, false); }
    public static void ScaleFrom(GameObject go, Hashtable h) { Launch(go, h, Kind.Scale, true); }
    public static void PunchScale(GameObject go, Hashtable h) { Launch(go, h, Kind.Punch, false); }

    public static void Stop(GameObject go) { foreach (iTween i in go.GetComponents<iTween>()) Destroy(i); }
    public static void Pause(GameObject go) { foreach (iTween i in go.GetComponents<iTween>()) i.paused = true; }
    public static void Resume(GameObject go) { foreach (iTween i in go.GetComponents<iTween>()) i.paused = false; }

    // Awake has already run inside AddComponent, so the tween is set up here.
    static void Launch(GameObject go, Hashtable h, Kind k, bool isFrom)
    {
        iTween i = go.AddComponent<iTween>();
        i.kind = k;
        i.args = h;
        i.isFrom = isFrom;
        i.time = Num(h, "time", 1f);
        i.delay = Num(h, "delay", 0f);
        i.local = h["islocal"] is bool b && b;
        if (h["easetype"] is EaseType e) i.ease = e;
        if (h["looptype"] is LoopType l) i.loop = l;
        if (k == Kind.Punch) i.amount = i.Target(Vector3.zero);
        if (isFrom)
        {
            // From-tweens jump to the given values now and hold there through the delay.
            i.to = i.Get();
            i.from = i.Target(i.to);
            i.Set(i.from);
        }
    }

    static float Num(Hashtable h, string key, float value)
    {
        return h.ContainsKey(key) ? Convert.ToSingle(h[key]) : value;
    }

    // The target from "position"/"scale", else x/y/z with missing axes kept from v.
    Vector3 Target(Vector3 v)
    {
        if (args[kind == Kind.Move ? "position" : "scale"] is Vector3 w) return w;
        return new Vector3(Num(args, "x", v.x), Num(args, "y", v.y), Num(args, "z", v.z));
    }

    Vector3 Get()
    {
        if (kind != Kind.Move) return transform.localScale;
        return local ? transform.localPosition : transform.position;
    }

    void Set(Vector3 v)
    {
        if (kind != Kind.Move) transform.localScale = v;
        else if (local) transform.localPosition = v;
        else transform.position = v;
    }

    void Update()
    {
        if (paused) return;
        if (!started)
        {
            if ((delay -= Time.deltaTime) > 0f) return;
            started = true;
            if (!isFrom)
            {
                from = Get();
                to = kind == Kind.Punch ? from : Target(from);
            }
        }
        t += Time.deltaTime;
        float p = time > 0f ? Math.Min(t / time, 1f) : 1f;
        if (p < 1f)
        {
            float q = back ? 1f - p : p;
            if (kind == Kind.Punch) Set(to + amount * ((float)Math.Sin(q * Math.PI * 4) * (1f - q)));
            else Set(from + (to - from) * Ease(q));
            return;
        }
        Set(back ? from : to);
        if (loop == LoopType.none)
        {
            Destroy(this);
            if (args["oncomplete"] is string method)
                (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(method);
            return;
        }
        t = 0f;
        if (loop == LoopType.pingPong) back = !back;
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeInSine: return 1f - (float)Math.Cos(p * Math.PI / 2);
            case EaseType.easeInOutSine: return (1f - (float)Math.Cos(p * Math.PI)) / 2f;
            case EaseType.easeInBounce: return 1f - BounceOut(1f - p);
            default: return p;
        }
    }

    static float BounceOut(float p)
    {
        const float n = 7.5625f, d = 2.75f;
        if (p < 1f / d) return n * p * p;
        if (p < 2f / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
        if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
        p -= 2.625f / d;
        return n * p * p + 0.984375f;
    }
}
