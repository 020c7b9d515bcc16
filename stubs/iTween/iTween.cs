// Stand-in for the iTween library: iTween moves its object along a path over time with an ease and
// then sends its oncomplete message; iTweenEvent starts one from its Values; iTweenPath holds the
// named paths of the scene.
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInSine, easeOutSine, easeInOutSine }

    Vector3[] nodes;
    float time = 1f, delay, elapsed;
    EaseType ease = EaseType.linear;
    string oncomplete;
    GameObject oncompletetarget;
    object oncompleteparams;

    /// Moves target through the points of args["path"] (a path name or Vector3[]) in args["time"] seconds.
    public static void MoveTo(GameObject target, IDictionary<string, object> args)
    {
        foreach (iTween running in target.GetComponents<iTween>()) Destroy(running);
        iTween tween = target.AddComponent<iTween>();
        object path = args.ContainsKey("path") ? args["path"] : null;
        tween.nodes = path as Vector3[] ?? iTweenPath.GetPath(path as string) ?? new[] { target.transform.position };
        if (args.ContainsKey("position")) tween.nodes = new[] { target.transform.position, (Vector3)args["position"] };
        if (args.ContainsKey("time")) tween.time = System.Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) tween.delay = System.Convert.ToSingle(args["delay"]);
        if (args.ContainsKey("easetype")) tween.ease = args["easetype"] is EaseType e ? e : (EaseType)System.Enum.Parse(typeof(EaseType), args["easetype"].ToString());
        if (args.ContainsKey("oncomplete")) tween.oncomplete = args["oncomplete"] as string;
        if (args.ContainsKey("oncompletetarget")) tween.oncompletetarget = args["oncompletetarget"] as GameObject;
        if (args.ContainsKey("oncompleteparams")) tween.oncompleteparams = args["oncompleteparams"];
        tween.transform.position = tween.nodes[0];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float t = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
        transform.position = point_on_path(ease_of(t));
        if (t < 1f) return;
        Destroy(this);
        if (!string.IsNullOrEmpty(oncomplete))
            (oncompletetarget != null ? oncompletetarget : gameObject).SendMessage(oncomplete, oncompleteparams, SendMessageOptions.DontRequireReceiver);
    }

    float ease_of(float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
            default: return t;
        }
    }

    /// A Catmull-Rom curve through the nodes, as iTween draws its paths.
    Vector3 point_on_path(float t)
    {
        if (nodes.Length == 1) return nodes[0];
        int sections = nodes.Length - 1;
        int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        float u = t * sections - i;
        Vector3 a = nodes[Mathf.Max(i - 1, 0)], b = nodes[i], c = nodes[i + 1], d = nodes[Mathf.Min(i + 2, sections)];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}

public class iTweenEvent : MonoBehaviour
{
    public bool playAutomatically = true;
    public Dictionary<string, object> Values = new Dictionary<string, object>();

    void Start()
    {
        if (playAutomatically) Play();
    }

    public void Play()
    {
        iTween.MoveTo(gameObject, Values);
    }
}

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    /// The nodes of the scene's path of that name, or null.
    public static Vector3[] GetPath(string name)
    {
        foreach (iTweenPath path in FindObjectsOfType<iTweenPath>())
            if (path.pathName == name) return path.nodes.ToArray();
        return null;
    }
}
