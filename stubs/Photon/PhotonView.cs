// Stand-in for Photon PUN 1's PhotonView, RPCs and the types around them. With no other client,
// an RPC is run at once on this client only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public int ownerId { get; internal set; }
    public object[] instantiationData { get; internal set; }

    public PhotonPlayer owner
    {
        get { PhotonPlayer me = PhotonNetwork.player; return ownerId != 0 && ownerId == me.ID ? me : null; }
    }
    // A scene object is controlled by the master client.
    public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient : owner != null; } }

    // Calls the [PunRPC] methods of that name on this object's scripts, with a PhotonMessageInfo
    // appended when the method takes one last.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour>())
            foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC))) continue;
                ParameterInfo[] p = m.GetParameters();
                object[] args = p.Length == parameters.Length + 1 && p[p.Length - 1].ParameterType == typeof(PhotonMessageInfo)
                    ? parameters.Append(new PhotonMessageInfo()).ToArray() : parameters;
                if (p.Length != args.Length) continue;
                found = true;
                try { m.Invoke(script, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        if (!found) Debug.LogError("PhotonView on " + name + " has no method \"" + methodName + "\" marked with [PunRPC] for these parameters.");
    }
}

public static class GameObjectExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

// Every target includes this client, the only one there is.
public enum PhotonTargets { All, AllBufferedViaServer }

public struct PhotonMessageInfo { }

// What OnPhotonSerializeView writes to or reads from. PUN sends no view updates while a player is
// alone in the room, as one always is here.
public class PhotonStream
{
    readonly List<object> data = new List<object>();
    int next;

    public PhotonStream(bool write, object[] incoming)
    {
        isWriting = write;
        if (incoming != null) data.AddRange(incoming);
    }

    public bool isWriting { get; private set; }

    public void Serialize<T>(ref T value)
    {
        if (isWriting) data.Add(value);
        else value = (T)data[next++];
    }
}
