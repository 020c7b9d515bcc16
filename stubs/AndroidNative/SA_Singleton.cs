// Stand-in for the Android Native plug-in's SA_Singleton<T> (a MonoBehaviour made on first use) and
// for its native side answering on a later frame: AN_Callbacks runs each answer on the next frame.
using System;
using System.Collections;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}

internal class AN_Callbacks : MonoBehaviour
{
    static AN_Callbacks host;

    internal static void later(Action answer)
    {
        if (host == null) host = new GameObject("AN_Callbacks").AddComponent<AN_Callbacks>();
        host.StartCoroutine(run(answer));
    }

    static IEnumerator run(Action answer)
    {
        yield return null;
        answer();
    }
}
