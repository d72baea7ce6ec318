/*
 * Pairs two players through Photon and relays their in-match actions. CallConnect sets the
 * nickname, game version and region, then connects. JoinRandomRoom looks for a room whose
 * "roomMap" property matches the offset scene index. If none exists, OnJoinRandomFailed creates
 * one, but only while the auto-match screen is still showing. Received events pass from OnEvent
 * into one switch: a join records the local and remote Player, reads the opponent's name and
 * country, and starts the match once two players are present; game actions arrive as '@'-separated
 * strings that are parsed and forwarded to GameManager. Match state is shared through
 * GamePlayData.Instance.
 */
using UnityEngine;
using Photon.Realtime;
using ExitGames.Client.Photon;
using Photon.Pun;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System;
using System.Collections;
using System.Globalization;

public class PhotonNetworkManager : MonoBehaviourPunCallbacks, IOnEventCallback, IPunInstantiateMagicCallback
{

    /// <summary>
    /// Set to the local Player whenever a Join event is processed.
    /// </summary>
    public Player selfPhotonPlayer;
    /// <summary>
    /// The other Player in the room, set by the Join handler; OnPhotonInstantiate compares senders
    /// against it, so it must be set before the opponent's objects arrive.
    /// </summary>
    public Player networkPhotonPlayer;


    private string PhotonAppId = "YOUR_PHOTON_APP_ID";
    private string AppVersions = "1.0";

    //最多几个人
    private int MaxPlayer = 2;
    private string targetService = "US";
    /// <summary>
    /// Key of the custom room property. CreateRoom exposes it to the lobby and JoinRandomRoom
    /// filters on it, so both must use the same key or random joins will never find created rooms.
    /// </summary>
    private string roomMap = "roomMap";
    /// <summary>
    /// Starts at 1 and is offset by JoinRandomRoom(int). Because CreateRoom stores this same value,
    /// a room created after a failed join carries exactly the value that join searched for.
    /// </summary>
    private int _sceneIndex = 1;
    private string _playFabId = string.Empty;
    private bool _isJoinedRandomRoom;

    public void CallConnect(string userName, string countryCode, string userPlayFabId)
    {
        Debug.Log("To Connect Server");
        _isJoinedRandomRoom = false;
        // Kept so that CreateRoom can use it as the room name prefix.
        _playFabId = userPlayFabId;


        GamePlayData.Instance.isInRoomGame = false;


        // Packs the name and country into the nickname, split by the two-character "(`" marker
        // that the Join handler splits on; for example "Player1" and "US" become "Player1(`US".
        PhotonNetwork.NickName = userName + "(`" + countryCode;


        PhotonNetwork.GameVersion = "1.1.0";

        // Must be assigned before ConnectUsingSettings below, because the region is read when the
        // connection starts.
        PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = GamePlayData.Instance.targetServerName;

        // A call made while already connected does not reconnect; it only updates the nickname and
        // settings values.
        if (!PhotonNetwork.IsConnected)
        {
            PhotonNetwork.ConnectUsingSettings();
        }

    }

    public void CreateRoom()
    {
        // Lists roomMap as a lobby-visible property, which is what allows JoinRandomRoom's
        // property filter to match this room.
        string[] roomPropsInLobby = { roomMap };
        // The room name is the PlayFab id plus a random number. The int overload of Range excludes
        // 10000, so the suffix is 1 to 9999, for example "abc@42".
        string name = _playFabId + "@" + UnityEngine.Random.Range(1, 10000);
        TypedLobby LobbyName = new TypedLobby("myLobby", LobbyType.SqlLobby);
        // With both TTLs at 0, the room and a leaving player's slot are not kept alive after they
        // empty or disconnect.
        RoomOptions roomOptions = new RoomOptions()
        {
            MaxPlayers = (byte)MaxPlayer,
            EmptyRoomTtl = 0,
            PlayerTtl = 0,
            IsOpen = true,
            IsVisible = true,
            CustomRoomPropertiesForLobby = roomPropsInLobby,
            CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { roomMap, _sceneIndex } }
        };
        Debug.Log("We Will Create A New Room RoomName:  " + name);
        PhotonNetwork.CreateRoom(name, roomOptions, TypedLobby.Default);
    }
    public void JoinRandomRoom(int scenesIndex)
    {
        // The stored value is offset by 100, so scene 3 searches for and creates rooms tagged 103.
        _sceneIndex = scenesIndex + 100;
        JoinRandomRoom();
    }
    private void JoinRandomRoom()
    {
        Debug.Log("Join in Random Room " + _sceneIndex);
        // A max-player argument of 0 leaves the room size out of the filter, so only the roomMap
        // value decides a match.
        PhotonNetwork.JoinRandomRoom(new ExitGames.Client.Photon.Hashtable()
        {
            { roomMap, _sceneIndex },
        },
        0);
    }

    //离开房间
    public void LeaveRoomNow()
    {
        if (PhotonNetwork.CurrentRoom != null)
        {
            // Passing false leaves for good instead of becoming an inactive player who could
            // rejoin.
            PhotonNetwork.LeaveRoom(false);
        }
    }

    //断开连接
    public void DisConnect_Server()
    {
        PhotonNetwork.Disconnect();
    }

    public override void OnConnectedToMaster()
    {

    }

    public override void OnConnected()
    {
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        Debug.LogError("OnPlayerInstantiate " + info.Sender.NickName);

        // Only objects instantiated by the opponent are bound as GamePlayData.networkPlayer, using
        // the LocalPlayer on their root transform; the local player's own objects are only logged.
        if (info.Sender == networkPhotonPlayer)
            GamePlayData.Instance.networkPlayer = info.photonView.gameObject.transform.root.GetComponent<LocalPlayer>();
    }

    public override void OnCreatedRoom()
    {
        Debug.Log("On Joined Random Room Failed");
    }

    //没有房间的时候创建房间  有的话加入房间
    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        Debug.Log("On Joined Random Room Failed  NotMatch Create A GameRoom");

        // The room is created only while the auto-match screen is still open, so a search the
        // player has already cancelled does not leave an empty room behind.
        if (GamePlayData.Instance.IsInAutoMatchPlane)
            CreateRoom();
    }



    public override void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom");
        // If the player left the auto-match screen before the join finished, the room is left
        // right away.
        if (!GamePlayData.Instance.IsInAutoMatchPlane)
            LeaveRoomNow();


    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        Debug.Log("On Joined Room Failed");
    }

    public override void OnRegionListReceived(RegionHandler regionHandler)
    {
        base.OnRegionListReceived(regionHandler);
    }



    public override void OnLeftRoom()
    {
        base.OnLeftRoom();
        Debug.Log("On Left Room");

    }

    public void OnEvent(EventData photonEvent)
    {
        // Photon calls this for every event, both built-in codes and the custom codes raised by
        // the SendMessage methods below.
        OnEventRecieve(photonEvent);
    }



    private void OnEventRecieve(EventData photonEvent)
    {
        int source = 0;
        Player originatingPlayer = null;

        // The sender's actor number is resolved to a Player only while in a room; the result is
        // used just for the Leave log.
        if (photonEvent.Parameters.ContainsKey(ParameterCode.ActorNr))
        {
            source = (int)photonEvent[ParameterCode.ActorNr];

            if (PhotonNetwork.CurrentRoom != null)
                originatingPlayer = PhotonNetwork.CurrentRoom.GetPlayer(source);

        }


        switch (photonEvent.Code)
        {
            case EventCode.GameListUpdate:
                {
                    Debug.Log("OnEvent GameListUpdate");
                    break;
                }
            case EventCode.Join:
                {


                    if (PhotonNetwork.CurrentRoom != null)
                    {
                        Debug.Log("RoomName " + PhotonNetwork.CurrentRoom.Name);
                        Debug.Log("PlayerNums " + PhotonNetwork.CurrentRoom.PlayerCount);

                        bool isMaster = false;

                        // Walks every player in the room. The local entry supplies the master flag
                        // and selfPhotonPlayer, and the other entry fills in the opponent's match
                        // info.
                        foreach (KeyValuePair<int, Player> playerInfo in PhotonNetwork.CurrentRoom.Players)
                        {
                            Debug.Log(playerInfo.Value.NickName + " isLocal  " + playerInfo.Value.IsLocal + "  id   " + playerInfo.Value.UserId);
                            if (playerInfo.Value.IsLocal)
                            {
                                isMaster = playerInfo.Value.IsMasterClient;
                                selfPhotonPlayer = playerInfo.Value;
                                GamePlayData.Instance.isInRoomGame = true;
                            }
                            else
                            {
                                networkPhotonPlayer = playerInfo.Value;

                                MatchPlayerInfo otherInfo = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo();

                                // A nickname such as "Player1(`US" splits into "Player1" and "US".
                                // Without the marker, the whole nickname is used as the name, with
                                // a placeholder head texture and the country "UnKnown".
                                if (playerInfo.Value.NickName.Contains("(`"))
                                {
                                    string[] infos = playerInfo.Value.NickName.Split(new string[] { "(`" }, StringSplitOptions.None);
                                    otherInfo.playerName = infos[0];
                                    otherInfo.countryCode = infos[1];
                                }
                                else
                                {
                                    otherInfo.headSprite = ResourceManager.GetInstance().GetUnheadTexture();
                                    otherInfo.playerName = playerInfo.Value.NickName;
                                    otherInfo.countryCode = "UnKnown";
                                }



                                GamePlayData.Instance.SetNetworkMatchPlayerInfo(otherInfo);
                            }
                        }

                        // Only the master client, once two players are present, sends the ready
                        // signal and closes the room, so no third player can join.
                        if (isMaster && PhotonNetwork.CurrentRoom.PlayerCount == 2)
                        {
                            PhotonRaceManager.instance.SendSelfReadyForGame();
                            PhotonNetwork.CurrentRoom.IsOpen = false;
                        }
                        // Both clients run this when the room holds two players: they announce the
                        // match and send their own loadout and image URL to the other side.
                        if (PhotonNetwork.CurrentRoom.PlayerCount == 2)
                        {
                            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Google_Match_Success");
                            PhotonRaceManager.instance.SendSelfWeaponInfo();
                            PhotonRaceManager.instance.SendSlefImageUrl();
                        }
                    }

                    Debug.Log("OnEvent Joined");
                    break;
                }
            case EventCode.Leave:
                {
                    Debug.LogError("OnEvent Leaved  originatingPlayer is Null " + (originatingPlayer == null));


                    // The flag and event are raised for any Leave event, without checking which
                    // player left.
                    GamePlayData.Instance.IsNetworkPlayerLeavedTheGame = true;


                    EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("OnPlayerLeavedTheGame_Network");

                    break;
                }
            case EventCode.PropertiesChanged:
                {
                    Debug.Log("OnEvent PropertiesChanged");
                    break;
                }
            case NetWorkRaceMatchState.PlayerReadyForGame:
                {
                    // The payload is only logged; receiving this event code is itself the signal
                    // to start.
                    object content = photonEvent.Parameters[ParameterCode.Data];

                    Debug.Log("  startGame   " + content.ToString());

                    EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_NetworkPlayer_Start_Game");

                    break;
                }
            case NetWorkRaceMatchState.UseCustomBullet:
                {
                    break;
                }
            case NetWorkRaceMatchState.UseCustomWeapon:
                {
                    // The payload has the form "weapon@scope@bullet", for example "12@3@7".
                    // int.Parse throws if a field is missing or not numeric.
                    object content = photonEvent.Parameters[ParameterCode.Data];
                    string infoValue = content.ToString();

                    string[] infos = infoValue.Split('@');
                    int weaponId = int.Parse(infos[0]);
                    int scopeId = int.Parse(infos[1]);
                    int bulletid = int.Parse(infos[2]);

                    MatchPlayerInfo otherInfo = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo();

                    // Each id is compared before it is overwritten, so a change event fires only
                    // for a part that actually differs from the stored loadout.
                    if (otherInfo.weaponId != weaponId)
                    {
                        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Selected_Weapon_Changed", weaponId, true);
                    }

                    otherInfo.weaponId = weaponId;

                    if (otherInfo.scopeId != scopeId)
                    {
                        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Selected_Scope_Changed", scopeId, true);
                    }

                    otherInfo.scopeId = scopeId;

                    if (otherInfo.bulletId != bulletid)
                    {
                        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Selected_Bullet_Changed", bulletid, true);
                    }

                    otherInfo.bulletId = bulletid;


                    GamePlayData.Instance.SetNetworkMatchPlayerInfo(otherInfo);

                    break;
                }
            case NetWorkRaceMatchState.Fired:
                {
                    object content = photonEvent.Parameters[ParameterCode.Data];
                    string infoValue = content.ToString();
                    string[] infos = infoValue.Split('@');

                    // The hit point arrives as "x@y@z", for example "1.5@0@-2.25". It is parsed
                    // with InvariantCulture so that the '.' decimal separator reads the same under
                    // any device locale.
                    Vector3 destPos = new Vector3(Single.Parse(infos[0], CultureInfo.InvariantCulture), Single.Parse(infos[1], CultureInfo.InvariantCulture), Single.Parse(infos[2], CultureInfo.InvariantCulture));

                    if (GameManager.Instance != null)
                    {
                        GameManager.Instance.NetworkPlayerFired(true, destPos);
                    }
                    break;
                }
            case NetWorkRaceMatchState.PointUpDown:
                {
                    object content = photonEvent.Parameters[ParameterCode.Data];
                    string infoValue = content.ToString();

                    if (GameManager.Instance != null)
                    {
                        // A payload of "1" means pressed, and any other string means released.
                        GameManager.Instance.NetworkPlayerPointUpDown(infoValue == "1");
                    }

                    break;
                }
            case NetWorkRaceMatchState.CustomImage:
                {
                    object content = photonEvent.Parameters[ParameterCode.Data];
                    string imageUrl = content.ToString();
                    LoadNetworkPlayerHeadImg(imageUrl);

                    break;
                }
            case NetWorkRaceMatchState.CustomBullet:
                {
                    break;
                }
            case NetWorkRaceMatchState.Rotation:
                {

                    object content = photonEvent.Parameters[ParameterCode.Data];
                    string rotationStr = content.ToString();
                    string[] rotations = rotationStr.Split('@');

                    if (GameManager.Instance != null)
                    {
                        // The payload holds two invariant-culture floats, "horizontal@vertical".
                        GameManager.Instance.SetNetworkPlayerRotation(float.Parse(rotations[0], CultureInfo.InvariantCulture), float.Parse(rotations[1], CultureInfo.InvariantCulture));
                    }

                    break;
                }
            case NetWorkRaceMatchState.CustomScope:
                {

                    break;
                }
            case NetWorkRaceMatchState.FaceShow:
                {
                    object content = photonEvent.Parameters[ParameterCode.Data];
                    string faceType = content.ToString();

                    int faceTypeValue;
                    // TryParse makes a non-numeric payload fall through silently instead of
                    // throwing.
                    if (int.TryParse(faceType, out faceTypeValue))
                    {
                        Debug.Log("FaseShowRecieve  " + ((FaceShowType)faceTypeValue).ToString());




                        if (GameManager.Instance != null)
                        {
                            GameManager.Instance.NetworkPlayerFaceShow((FaceShowType)faceTypeValue);
                        }
                    }
                    break;
                }
            case NetWorkRaceMatchState.ItemIsUsed:
                {
                    break;
                }
            case NetWorkRaceMatchState.StopFire:
                {
                    // Carries no payload; the event code alone tells GameManager that the opponent
                    // stopped firing.
                    if (GameManager.Instance != null)
                    {
                        GameManager.Instance.OnNetworkPlayerNotFired();
                    }
                    break;
                }

        }
    }

    public void SendMessage_Reliable(char infoType, string content)
    {
        // The char is cast to a byte to form the event code, so receivers must match it against
        // byte codes such as the NetWorkRaceMatchState values. ReceiverGroup.Others keeps the
        // sender from getting its own event.
        PhotonNetwork.RaiseEvent((byte)infoType, content, new RaiseEventOptions()
        {
            Receivers = ReceiverGroup.Others,
        },
        SendOptions.SendReliable);
    }

    public void SendMessage_UnReliable(char infoType, string content)
    {
        // Same as SendMessage_Reliable, but sent without resend, so an event may be lost or arrive
        // out of order.
        PhotonNetwork.RaiseEvent((byte)infoType, content, new RaiseEventOptions()
        {
            Receivers = ReceiverGroup.Others,
        },
        SendOptions.SendUnreliable);
    }

    public void SendMessage_ToAll(char infoType, string content)
    {
        // Unlike the other two methods, this also delivers the event to the sender, and it is sent
        // unreliably.
        PhotonNetwork.RaiseEvent((byte)infoType, content, new RaiseEventOptions()
        {
            Receivers = ReceiverGroup.All,
        },
        SendOptions.SendUnreliable);
    }


    public void LoadNetworkPlayerHeadImg(string avatarUrl)
    {
        // A null URL, or a missing LoadingOnces instance, skips the load.
        if (avatarUrl != null && LoadingOnces.Instance != null)
            LoadingOnces.Instance.LoadHeadImage(avatarUrl);
    }

    public GameObject CreatePlayer(string name)
    {
        // Spawns a networked object at a fixed position with group 0 and no instantiation data;
        // the other client receives it through OnPhotonInstantiate.
        return PhotonNetwork.Instantiate(name, new Vector3(-1.724f, 1.2f, 1.29f), Quaternion.identity, 0, null);
    }
}
