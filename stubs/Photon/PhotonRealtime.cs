// Stand-in for Photon Realtime and the Photon client library (Photon.Realtime, ExitGames.Client.Photon; Exit Games'
// game-server client, not available here): the client, its state, rooms, players, options and event data that
// PhotonNetwork (stubs/Photon/PhotonNetwork.cs) works with. The local player is the only player there is.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    // ConnectedToMasterserver is PUN 2's older spelling of ConnectedToMasterServer, the one the game uses.
    public enum ClientState { PeerCreated, ConnectingToMasterServer, ConnectedToMasterserver, Joining, Joined, Leaving, Disconnecting, Disconnected }

    public class LoadBalancingClient
    {
        public ClientState State { get; internal set; } = ClientState.PeerCreated;
        public string CloudRegion { get; internal set; }
        public LoadBalancingPeer LoadBalancingPeer { get; } = new LoadBalancingPeer();
        internal readonly Player LocalPlayer = new Player { IsLocal = true };
        internal Room CurrentRoom;

        internal bool IsConnected => State != ClientState.PeerCreated && State != ClientState.Disconnected;

        // Dispatches what has arrived (the answers to earlier calls), as PUN's own handler also does each frame.
        public void Service() { }
    }

    public class Player
    {
        internal Room Room;
        public bool IsLocal { get; internal set; }
        public string NickName { get; set; }
        public string UserId { get; internal set; }
        public bool IsMasterClient => Room != null && Room.MasterClient == this;
    }

    public class Room
    {
        internal Player MasterClient;
        public string Name { get; internal set; }
        public bool IsOpen { get; set; }
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public int PlayerCount => Players.Count;
        public Player GetPlayer(int id) => Players.TryGetValue(id, out var player) ? player : null;
    }

    public class RoomOptions
    {
        public byte MaxPlayers;
        public int PlayerTtl, EmptyRoomTtl;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby;
        public bool IsOpen { get; set; } = true;
        public bool IsVisible { get; set; } = true;
    }

    public enum LobbyType { Default, SqlLobby }

    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby(null, LobbyType.Default);
        public string Name;
        public LobbyType Type;
        public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }
    }

    public enum ReceiverGroup { Others, All, MasterClient }
    public class RaiseEventOptions { public ReceiverGroup Receivers; }

    public class EventCode
    {
        public const byte GameListUpdate = 229, PropertiesChanged = 253, Leave = 254, Join = 255;
    }

    public class ParameterCode
    {
        public const byte Data = 245, ActorNr = 254;
    }

    public interface IOnEventCallback { void OnEvent(EventData photonEvent); }
    public class RegionHandler { }
    public class AppSettings { public string FixedRegion; }
    public class LoadBalancingPeer : PhotonPeer { }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }

    public class EventData
    {
        public byte Code;
        public readonly Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
        public object this[byte key] { get => Parameters.TryGetValue(key, out var value) ? value : null; set => Parameters[key] = value; }
    }

    public struct SendOptions
    {
        public static readonly SendOptions SendReliable = new SendOptions { Reliability = true };
        public static readonly SendOptions SendUnreliable = new SendOptions { Reliability = false };
        public bool Reliability;
    }

    // The peer sends and receives on no thread here, so there is none to stop.
    public class PhotonPeer { public void StopThread() { } }
}
