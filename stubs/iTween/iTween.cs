// Stand-in for iTween (the tweening library): MoveTo moves an object to "x"/"y" (an absent axis stays) over
// "time" seconds (1 when absent) after "delay", linearly, names the tween by "name" and removes itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public string _name = "";
    float startTime, duration;
    Vector3 from, to;
    bool moving;
    Hashtable args;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween._name = args.Contains("name") ? (string)args["name"] : "";
        tween.duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.startTime = Time.time + (args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f);
    }

    void Update()
    {
        if (Time.time < startTime) return;
        if (!moving)
        {
            moving = true;
            from = transform.position;
            to = new Vector3(args.Contains("x") ? Convert.ToSingle(args["x"]) : from.x,
                             args.Contains("y") ? Convert.ToSingle(args["y"]) : from.y, from.z);
        }
        float t = duration > 0 ? Mathf.Min(1, (Time.time - startTime) / duration) : 1;
        transform.position = new Vector3(Mathf.Lerp(from.x, to.x, t), Mathf.Lerp(from.y, to.y, t), from.z);
        if (t >= 1) Destroy(this);
    }
}
