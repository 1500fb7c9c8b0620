// Stand-in for Photon PUN and the Photon cloud: a plain stand-in in process. The cloud is a list
// of rooms with their players; callbacks arrive on a later frame by message to every behaviour.
// PhotonCloud lets a test or the host act as another client; nothing more is simulated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    static int lastId;
    public int ID;
    public string name;
    public PhotonPlayer(string name) { ID = ++lastId; this.name = name; }
}

public class RoomInfo
{
    public string name;
    public bool visible = true;
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    public int playerCount { get { return players.Count; } }
}

public class Room : RoomInfo
{
    internal PhotonPlayer master;
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender;
    public PhotonMessageInfo(PhotonPlayer sender) { this.sender = sender; }
}

public class PhotonView : MonoBehaviour
{
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogWarning("RPC " + methodName + " can only be sent in a room");
            return;
        }
        // The call runs only on this object in this process and nothing is sent on, whereas PUN
        // with PhotonTargets.All also delivers it to every other client in the room.
        Receive(methodName, PhotonNetwork.player, parameters);
    }

    /// <summary>Runs this object's [PunRPC] methods of that name, with the sender where one is taken.</summary>
    internal void Receive(string methodName, PhotonPlayer sender, object[] parameters)
    {
        foreach (var component in gameObject.Components.OfType<UnityEngine.MonoBehaviour>().ToList())
        {
            // The method is found by name alone, not by the types of the arguments as in PUN, so
            // among overloads the one with the fewest parameters is tried.
            var method = Engine.FindMethod(component.GetType(), methodName);
            if (method == null || method.GetCustomAttribute<PunRPC>() == null) continue;
            var args = parameters.ToList();
            if (method.GetParameters().LastOrDefault()?.ParameterType == typeof(PhotonMessageInfo)) args.Add(new PhotonMessageInfo(sender));
            Engine.Guard(() => method.Invoke(component, args.ToArray()));
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

/// <summary>Keeps a networked object's motion in step with other clients: nothing to sync in one process.</summary>
public class SmoothSyncMovement : MonoBehaviour { }

public static class PhotonNetwork
{
    public static PhotonPlayer player = new PhotonPlayer("");
    public static Room room;
    public static bool connected, autoJoinLobby, automaticallySyncScene, isMessageQueueRunning = true;

    public static string playerName { get { return player.name; } set { player.name = value; } }
    public static bool inRoom { get { return room != null; } }
    public static bool connectedAndReady { get { return connected; } }
    public static bool isMasterClient { get { return room != null && room.master == player; } }
    public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.ToArray(); } }
    public static int countOfRooms { get { return GetRoomList().Length; } }

    public static RoomInfo[] GetRoomList() { return connected ? PhotonCloud.rooms.Where(r => r.visible).ToArray() : new RoomInfo[0]; }

    /// <summary>
    /// The game version is ignored and no server is reached; in PUN the version keeps clients of
    /// different versions apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        Engine.Later(() => { connected = true; Engine.Broadcast("OnConnectedToPhoton"); });
        return true;
    }

    public static bool CreateRoom(string roomName)
    {
        Engine.Later(() =>
        {
            if (PhotonCloud.Find(roomName) != null) { Engine.Broadcast("OnPhotonCreateRoomFailed"); return; }
            room = new Room { name = roomName, master = player };
            room.players.Add(player);
            PhotonCloud.rooms.Add(room);
            Engine.Broadcast("OnCreatedRoom");
            Engine.Broadcast("OnJoinedRoom");
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        Engine.Later(() =>
        {
            var found = PhotonCloud.Find(roomName);
            if (found == null) { Engine.Broadcast("OnPhotonJoinRoomFailed"); return; }
            found.players.Add(player);
            room = found;
            Engine.Broadcast("OnJoinedRoom");
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (room == null) return false;
        Engine.Later(() =>
        {
            if (room == null) return;
            PhotonCloud.Leave(room, player);
            room = null;
            Engine.Broadcast("OnLeftRoom");
        });
        return true;
    }

    public static void SetMasterClient(PhotonPlayer masterClientPlayer) { if (room != null) room.master = masterClientPlayer; }
    /// <summary>
    /// Only this client loads the level; in PUN, with automaticallySyncScene on, the master's call
    /// brings every client in the room to the same level.
    /// </summary>
    public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // The group argument is ignored, and a view is added when the prefab has none, whereas PUN
        // refuses to instantiate a prefab without a PhotonView.
        var go = UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation) as GameObject;
        if (go.GetComponent<PhotonView>() == null) go.AddComponent<PhotonView>();
        return go;
    }
}

/// <summary>The cloud's rooms, and the acts of the other clients that a test or the host plays.</summary>
public static class PhotonCloud
{
    internal static List<Room> rooms = new List<Room>();
    static Dictionary<string, PhotonPlayer> others = new Dictionary<string, PhotonPlayer>();

    internal static Room Find(string name) { return rooms.FirstOrDefault(r => r.name == name); }
    static PhotonPlayer Other(string name) { return others.TryGetValue(name, out var p) ? p : others[name] = new PhotonPlayer(name); }
    static Room RoomOf(PhotonPlayer p) { return rooms.FirstOrDefault(r => r.players.Contains(p)); }
    static bool InThisRoom(string player) { return PhotonNetwork.room != null && RoomOf(Other(player)) == PhotonNetwork.room; }

    internal static void Leave(Room room, PhotonPlayer p)
    {
        room.players.Remove(p);
        if (room.players.Count == 0) rooms.Remove(room);
        else if (room.master == p) room.master = room.players[0];
    }

    public static void Reset() { rooms.Clear(); others.Clear(); PhotonNetwork.room = null; PhotonNetwork.connected = false; }

    public static string CreateRoom(string player, string roomName)
    {
        if (Find(roomName) != null) return "room " + roomName + " exists";
        var room = new Room { name = roomName, master = Other(player) };
        room.players.Add(Other(player));
        rooms.Add(room);
        return player + " opened room " + roomName;
    }

    public static string JoinRoom(string player, string roomName)
    {
        var room = Find(roomName);
        if (room == null) return "no room " + roomName;
        room.players.Add(Other(player));
        if (room == PhotonNetwork.room) Engine.Later(() => Engine.Broadcast("OnPhotonPlayerConnected", Other(player)));
        return player + " joined " + roomName;
    }

    public static string LeaveRoom(string player)
    {
        var room = RoomOf(Other(player));
        if (room == null) return player + " is in no room";
        Leave(room, Other(player));
        if (room == PhotonNetwork.room) Engine.Later(() => Engine.Broadcast("OnPhotonPlayerDisconnected", Other(player)));
        return player + " left " + room.name;
    }

    /// <summary>An RPC that the other player sends to a view: it runs here when this client is in that room.</summary>
    public static string RPC(string player, string viewObject, string methodName, params object[] parameters)
    {
        var view = GameObject.Find(viewObject)?.GetComponent<PhotonView>();
        if (view == null) return "no view on " + viewObject;
        if (!InThisRoom(player)) return player + " is not in this room";
        view.Receive(methodName, Other(player), parameters);
        return player + " sent " + methodName;
    }

    /// <summary>What the other player instantiates is made here too, with its view, and is not this client's own.</summary>
    public static string Instantiate(string player, string prefabName, Vector3 position)
    {
        if (!InThisRoom(player)) return player + " is not in this room";
        if (Resources.Load(prefabName) as GameObject == null) return "no prefab " + prefabName;
        PhotonNetwork.Instantiate(prefabName, position, Quaternion.identity, 0);
        return player + " made " + prefabName + " at " + position;
    }

    /// <summary>The master's LoadLevel: this client follows it when scene sync is on.</summary>
    public static string LoadLevel(string player, string levelName)
    {
        if (!InThisRoom(player)) return player + " is not in this room";
        if (PhotonNetwork.room.master != Other(player)) return player + " is not the master of " + PhotonNetwork.room.name;
        if (!PhotonNetwork.automaticallySyncScene) return "scene sync is off here";
        if (!Engine.scenes.Any(scene => scene.Key == levelName)) return "no level " + levelName;
        PhotonNetwork.LoadLevel(levelName);
        return player + " loaded " + levelName;
    }
}
