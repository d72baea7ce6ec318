// Stand-in for Photon PUN 2 (Photon.Pun; Exit Games' networking for Unity, its game servers not available here):
// connecting and rooms work for the local player alone. Connecting reaches the master server; a random join finds no
// room (none but one's own could exist), so the game creates one and is its only player and master client; leaving
// goes back to the master server. No other player ever joins, and raised events reach no one. Callbacks come on a
// later frame, as the server's answers do: matchmaking callbacks to the MonoBehaviourPunCallbacks registered (they
// register while enabled), events (the local player's own join) to the IOnEventCallback targets.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        public static LoadBalancingClient NetworkingClient = new LoadBalancingClient();
        public static ServerSettings PhotonServerSettings { get; private set; } = new ServerSettings();
        public static string GameVersion { get; set; }
        public static string NickName { get => client.LocalPlayer.NickName; set => client.LocalPlayer.NickName = value; }
        public static Room CurrentRoom => client.CurrentRoom;
        public static bool IsConnected => client.IsConnected;
        public static bool IsConnectedAndReady => client.State == ClientState.ConnectedToMasterserver || client.State == ClientState.Joined;

        static LoadBalancingClient client => NetworkingClient;
        static readonly List<object> targets = new List<object>();
        static PhotonNetwork()
        {
            // A new app start begins disconnected.
            Engine.Booted += () =>
            {
                targets.Clear();
                NetworkingClient = new LoadBalancingClient();
                PhotonServerSettings = new ServerSettings();
                GameVersion = null;
            };
        }

        // The server's answer, on a later frame, unless the client has moved on from the state the call left it in.
        static void Later(ClientState expected, Action answer) =>
            Engine.Later(() => { if (client.State == expected) answer(); });

        static void Each<T>(Action<T> call) { foreach (var target in targets.OfType<T>().ToList()) call(target); }

        public static void AddCallbackTarget(object target) { if (!targets.Contains(target)) targets.Add(target); }
        public static void RemoveCallbackTarget(object target) => targets.Remove(target);

        public static bool ConnectUsingSettings()
        {
            if (client.IsConnected) return false;
            client.State = ClientState.ConnectingToMasterServer;
            Later(ClientState.ConnectingToMasterServer, () =>
            {
                if (Application.internetReachability == NetworkReachability.NotReachable) { client.State = ClientState.Disconnected; return; }
                client.State = ClientState.ConnectedToMasterserver;
                client.CloudRegion = PhotonServerSettings.AppSettings.FixedRegion;
                client.LocalPlayer.UserId = client.LocalPlayer.UserId ?? Guid.NewGuid().ToString();
                Each<MonoBehaviourPunCallbacks>(t => t.OnConnected());
                Each<MonoBehaviourPunCallbacks>(t => t.OnConnectedToMaster());
            });
            return true;
        }

        // Fails on the server: no room is open to join, since no other player is ever there.
        public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
        {
            if (client.State != ClientState.ConnectedToMasterserver) return false;
            Later(ClientState.ConnectedToMasterserver, () => Each<MonoBehaviourPunCallbacks>(t => t.OnJoinRandomFailed(32760, "No match found")));
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null)
        {
            if (client.State != ClientState.ConnectedToMasterserver) return false;
            client.State = ClientState.Joining;
            Later(ClientState.Joining, () =>
            {
                var room = new Room { Name = roomName ?? Guid.NewGuid().ToString(), IsOpen = roomOptions?.IsOpen ?? true, MasterClient = client.LocalPlayer };
                room.Players[1] = client.LocalPlayer;
                client.LocalPlayer.Room = room;
                client.CurrentRoom = room;
                client.State = ClientState.Joined;
                Each<MonoBehaviourPunCallbacks>(t => t.OnCreatedRoom());
                Each<MonoBehaviourPunCallbacks>(t => t.OnJoinedRoom());
                var join = new EventData { Code = EventCode.Join };
                join[ParameterCode.ActorNr] = 1;
                Each<IOnEventCallback>(t => t.OnEvent(join));
            });
            return true;
        }

        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (client.CurrentRoom == null) return false;
            client.State = ClientState.Leaving;
            Later(ClientState.Leaving, () =>
            {
                client.CurrentRoom = client.LocalPlayer.Room = null;
                client.State = ClientState.ConnectedToMasterserver;
                Each<MonoBehaviourPunCallbacks>(t => t.OnLeftRoom());
                Each<MonoBehaviourPunCallbacks>(t => t.OnConnectedToMaster());
            });
            return true;
        }

        public static void Disconnect()
        {
            if (!client.IsConnected) return;
            client.State = ClientState.Disconnecting;
            Later(ClientState.Disconnecting, () =>
            {
                bool wasInRoom = client.CurrentRoom != null;
                client.CurrentRoom = client.LocalPlayer.Room = null;
                client.State = ClientState.Disconnected;
                client.CloudRegion = null;
                if (wasInRoom) Each<MonoBehaviourPunCallbacks>(t => t.OnLeftRoom());
            });
        }

        // Sent only while in a room; there is no other player to receive it.
        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions) =>
            client.CurrentRoom != null;

        // As PUN: the prefab comes from Resources and must have a PhotonView; its IPunInstantiateMagicCallback
        // components hear that the local player made it.
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            var prefab = client.CurrentRoom == null ? null : Resources.Load<GameObject>(prefabName);
            if (prefab == null || prefab.GetComponent<PhotonView>() == null)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room, and the prefab in Resources with a PhotonView.");
                return null;
            }
            var go = UnityEngine.Object.Instantiate(prefab); go.transform.position = position; go.transform.rotation = rotation;
            var info = new PhotonMessageInfo(client.LocalPlayer, go.GetComponent<PhotonView>());
            foreach (var callback in go.GetComponents<IPunInstantiateMagicCallback>()) callback.OnPhotonInstantiate(info);
            return go;
        }
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);
        public virtual void OnConnected() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnLeftRoom() { }
        public virtual void OnRegionListReceived(RegionHandler regionHandler) { }
    }

    public interface IPunInstantiateMagicCallback { void OnPhotonInstantiate(PhotonMessageInfo info); }

    public struct PhotonMessageInfo
    {
        public readonly Player Sender;
        public readonly PhotonView photonView;
        public PhotonMessageInfo(Player sender, PhotonView view) { Sender = sender; photonView = view; }
    }

    public class PhotonView : MonoBehaviour { }

    public class ServerSettings { public AppSettings AppSettings = new AppSettings(); }
}
