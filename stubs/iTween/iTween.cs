// Stand-in for the iTween library: iTween moves its object along a named path over time (linear, the
// ease the game sets); iTweenEvent starts one from its Values; iTweenPath holds the named paths of
// the scene.
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Vector3[] nodes;
    float time = 1f, elapsed;

    /// Moves target through the points of the path named args["path"] in args["time"] seconds.
    public static void MoveTo(GameObject target, IDictionary<string, object> args)
    {
        foreach (iTween running in target.GetComponents<iTween>()) Destroy(running);
        iTween tween = target.AddComponent<iTween>();
        tween.nodes = iTweenPath.GetPath(args["path"] as string) ?? new[] { target.transform.position };
        if (args.ContainsKey("time")) tween.time = System.Convert.ToSingle(args["time"]);
        tween.transform.position = tween.nodes[0];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        transform.position = point_on_path(t);
        if (t >= 1f) Destroy(this);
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
