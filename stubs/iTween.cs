// Stand-in for iTween, a tweening library (not the library itself): MoveTo moves an object on the
// frame loop and then sends its oncomplete message; Stop ends an object's tweens.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBack }

    Vector3 from, to;
    float time, elapsed;
    EaseType easeType;
    GameObject completeTarget;
    string onComplete;
    object completeParams;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    // A new move replaces the object's running one.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Stop(target);
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = (Vector3)args["position"];
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        // With no easetype given, this stub uses linear. iTween's default ease is easeOutExpo, so
        // untyped moves follow a different timing curve here.
        tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.completeTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
        tween.onComplete = (string)args["oncomplete"];
        tween.completeParams = args["oncompleteparams"];
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0 ? Mathf.Clamp(elapsed / time, 0, 1) : 1;
        transform.position = from + (to - from) * Ease(t);
        if (t < 1) return;
        Stop(gameObject);
        if (onComplete != null) completeTarget.SendMessage(onComplete, completeParams);
    }

    float Ease(float t)
    {
        if (easeType == EaseType.linear) return t;
        const float s = 1.70158f;
        t -= 1;
        return t * t * ((s + 1) * t + s) + 1;
    }
}
