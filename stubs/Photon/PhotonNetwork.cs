// Stand-in for Photon PUN 1's PhotonNetwork: the client against no server. It connects, joins the
// lobby, finds no rooms, creates a room holding only the local player, and answers with PUN's
// callbacks (sent to every script, as PUN does) on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
    static PhotonHandler handler;

    // The hidden object PUN makes on first use; it keeps the client's state and sends the callbacks.
    static PhotonHandler mono
    {
        get
        {
            if (handler == null) handler = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
            return handler;
        }
    }

    public static bool connected { get { return mono.connected; } }
    public static PhotonPlayer player { get { return mono.player; } }
    public static Room room { get { return mono.room; } }
    // Every room here is one this client made.
    public static bool isMasterClient { get { return mono.room != null; } }
    public static PhotonPlayer[] playerList { get { return mono.room == null ? new PhotonPlayer[0] : new[] { mono.player }; } }

    // Joins the lobby once connected, as PUN's default autoJoinLobby does.
    public static bool ConnectUsingSettings(string gameVersion)
    {
        Engine.later(() =>
        {
            if (mono.connected) return;
            mono.connected = true;
            send("OnConnectedToPhoton");
            join_lobby();
        });
        return true;
    }

    public static bool JoinLobby()
    {
        Engine.later(join_lobby);
        return true;
    }

    // No server, so no rooms: the join fails with PUN's NoRandomMatchFound.
    public static bool JoinRandomRoom()
    {
        Engine.later(() => send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }));
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Engine.later(() =>
        {
            leave_lobby();
            mono.room = new Room(roomName ?? "room" + ++mono.rooms_made, roomOptions ?? new RoomOptions());
            mono.player.ID = 1;
            send("OnCreatedRoom");
            send("OnJoinedRoom");
        });
        return true;
    }

    // Back in the lobby after leaving, as with autoJoinLobby.
    public static bool LeaveRoom()
    {
        if (mono.room == null) return false;
        Engine.later(() =>
        {
            if (mono.room == null) return;
            leave_room();
            send("OnLeftRoom");
            join_lobby();
        });
        return true;
    }

    public static void Disconnect()
    {
        Engine.later(() =>
        {
            if (!mono.connected) return;
            leave_lobby();
            leave_room();
            mono.connected = false;
            send("OnDisconnectedFromPhoton");
        });
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return instantiate(prefabName, position, rotation, mono.player.ID, data);
    }

    // A scene object belongs to the room (owner id 0), not to a player.
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return instantiate(prefabName, position, rotation, 0, data);
    }

    public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
    {
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>())
            if (view.ownerId == targetPlayer.ID) UnityEngine.Object.Destroy(view.gameObject);
    }

    // Buffered RPCs would only reach players who join later; nobody joins here, so nothing is kept.
    public static void RemoveRPCs(PhotonPlayer targetPlayer) { }
    public static void RemoveRPCs(PhotonView targetPhotonView) { }

    static GameObject instantiate(string name, Vector3 position, Quaternion rotation, int owner_id, object[] data)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        PhotonView view = prefab.GetComponent<PhotonView>() ?? prefab.AddComponent<PhotonView>();
        // As PUN does: the prefab's view carries owner and data so that the copy has them in Awake.
        view.ownerId = owner_id;
        view.instantiationData = data;
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        view.ownerId = 0;
        view.instantiationData = null;
        go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(), SendMessageOptions.DontRequireReceiver);
        return go;
    }

    static void join_lobby()
    {
        mono.in_lobby = true;
        send("OnJoinedLobby");
    }

    static void leave_lobby()
    {
        if (!mono.in_lobby) return;
        mono.in_lobby = false;
        send("OnLeftLobby");
    }

    static void leave_room()
    {
        mono.room = null;
        mono.player.ID = -1;
    }


    static void send(string method, object arg = null)
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(m => m.gameObject).Distinct().ToArray())
            go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
    }
}

class PhotonHandler : MonoBehaviour
{
    internal bool connected, in_lobby;
    internal Room room;
    internal int rooms_made;
    internal readonly PhotonPlayer player = new PhotonPlayer();
}
