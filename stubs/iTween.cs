// Stand-in for the iTween tweening add-on: MoveTo only, linear, with the keys that src/ passes.
// Like the add-on, each tween is a component on the moved object, driven by the frame loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    Hashtable args;
    float elapsed;
    bool moving, done;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    // Moves target linearly from where it is to the given x, y, z over "time" seconds after
    // "delay" seconds of scaled time, then calls "oncomplete" by name on "oncompletetarget".
    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    float Number(string key)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float delay = Number("delay");
        float time = Number("time");
        if (elapsed < delay)
        {
            return;
        }
        if (!moving)
        {
            moving = true;
            // "islocal" changes nothing here: the stand-in has no hierarchy, so localPosition is position.
            from = transform.position;
            to = new Vector3(args.ContainsKey("x") ? Number("x") : from.x,
                             args.ContainsKey("y") ? Number("y") : from.y,
                             args.ContainsKey("z") ? Number("z") : from.z);
        }
        float part = time <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / time);
        transform.position = new Vector3(from.x + (to.x - from.x) * part, from.y + (to.y - from.y) * part, from.z + (to.z - from.z) * part);
        if (part >= 1f)
        {
            done = true;
            if (args.ContainsKey("oncomplete"))
            {
                GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
                receiver.SendMessage((string)args["oncomplete"]);
            }
        }
    }
}
