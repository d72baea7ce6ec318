/*
 * Runs quick real-time matches through Google Play Games Services. CreateQuickAutoMatchGame
 * creates a new listener instance and asks for a match against one opponent. The connection
 * callbacks log their progress and set GoogleManager's room flag. Every incoming message starts
 * with a one-byte type code followed by its payload; most payloads are text with '@'-separated
 * fields, which are parsed and handed to GameManager, GoogleManager or GamePlayData. The static
 * send helpers send only while GoogleManager reports the user as authenticated.
 */
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class RaceManager : RealTimeMultiplayerListener
{

    private static RaceManager sInstance;
    /// <summary>
    /// Stored by CreateQuickAutoMatchGame and passed to the service as the match variant.
    /// </summary>
    public static uint variant = 1;
    /// <summary>
    /// With the minimum and maximum opponents both set to 1, every match has exactly two players.
    /// </summary>
    private const int _minPer = 1;
    private const int _maxPer = 1;
    public static void CreateQuickAutoMatchGame(uint vr)
    {
        variant = vr;
        Debug.Log("CreateQuickAutoMatchGame 2 ");
        // If the local user is not authenticated, nothing is requested and sInstance keeps its
        // previous value.
        if (UnityEngine.Social.localUser.authenticated)
        {
            sInstance = new RaceManager();
            PlayGamesPlatform.Instance.RealTime.CreateQuickGame(_minPer, _maxPer, variant, sInstance);
        }
    }




    public void OnRoomSetupProgress(float percent)
    {

        Debug.Log("     OnRoomSetupProgress    " + percent);


    }

    public void OnRoomConnected(bool success)
    {
        Debug.Log("     OnRoomConnected    " + success);
        GoogleManager.Instance.isInRoom = success;
        if (success)
        {
            Debug.Log(" !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!  " + PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants().Count);
            List<Participant> participants = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
            // Removing the local participant leaves only the opponent, so index 0 is read as the
            // other player.
            participants.Remove(PlayGamesPlatform.Instance.RealTime.GetSelf());
            Debug.Log(" !!!!!!!!!!!!  " + participants[0].ParticipantId);
            Debug.Log(" !!!!  " + participants[0].Status);

            GoogleManager.Instance.GetFirstFirePaticilantid();
        }
    }

    public void OnLeftRoom()
    {
        Debug.Log("     OnLeftRoom    ");
    }

    public void OnParticipantLeft(Participant participant)
    {
        Debug.Log("     OnParticipantLeft   ParticipantId  " + participant.ParticipantId);

    }

    public void OnPeersConnected(string[] participantIds)
    {
        Debug.Log("     OnPeersConnected  " + participantIds.Length);


    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        Debug.Log("     OnPeersDisconnected  " + participantIds.Length);
    }



    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {

        Debug.Log("     senderId  " + senderId + "      " + data.Length);

        // The first byte selects the message type. Every case except 'E' and 'H' copies the bytes
        // after it into a new array and decodes them with Encoding.Default.
        switch (data[0])
        {
            case (byte)'B':
                {
                    Debug.Log("     url    ");
                    // The loop copies bytes 1 through Length-1, stripping the type code; for
                    // example a 5-byte message yields a 4-byte URL payload.
                    byte[] messageData = new byte[data.Length - 1];
                    for (int i = 1; i < data.Length; i++)
                    {
                        Debug.Log(data[i]);
                        messageData[i - 1] = data[i];
                    }

                    string url = System.Text.Encoding.Default.GetString(messageData);

                    Debug.Log("     url    " + url);

                    GoogleManager.Instance.LoadNetworkPlayerHeadImg(url);

                    break;
                }
            case (byte)'C':
                {

                    byte[] messageData = new byte[data.Length - 1];
                    for (int i = 1; i < data.Length; i++)
                    {
                        messageData[i - 1] = data[i];
                    }
                    string rotatinStr = System.Text.Encoding.Default.GetString(messageData);
                    // The payload has the form "horizontal@vertical", for example "0.5@-1.2",
                    // parsed with InvariantCulture.
                    string[] rotations = rotatinStr.Split('@');
                    float hor = float.Parse(rotations[0], CultureInfo.InvariantCulture);
                    float ver = float.Parse(rotations[1], CultureInfo.InvariantCulture);
                    Debug.Log(hor + "   rotation   " + ver);
                    if (GameManager.Instance != null)
                    {
                        GameManager.Instance.SetNetworkPlayerRotation(hor, ver);
                    }

                    break;
                }
            case (byte)'E':
                {
                    // The second byte is a raw value, not text: 1 means pressed, and anything else
                    // means released.
                    int value = data[1];


                    if (GameManager.Instance != null)
                    {
                        GameManager.Instance.NetworkPlayerPointUpDown(value == 1);
                    }
                    break;
                }
            case (byte)'F':
                {
                    byte[] messageData = new byte[data.Length - 1];
                    for (int i = 1; i < data.Length; i++)
                    {
                        messageData[i - 1] = data[i];
                    }

                    string hitPointStr = System.Text.Encoding.Default.GetString(messageData);


                    string[] infos = hitPointStr.Split('@');

                    // The hit point is "x@y@z" as invariant-culture floats, the same format used
                    // on the Photon path.
                    Vector3 destPos = new Vector3(Single.Parse(infos[0], CultureInfo.InvariantCulture), Single.Parse(infos[1], CultureInfo.InvariantCulture), Single.Parse(infos[2], CultureInfo.InvariantCulture));

                    if (GameManager.Instance != null)
                    {
                        GameManager.Instance.NetworkPlayerFired(true, destPos);
                    }
                    break;
                }
            case (byte)'H':
                {

                    // The second byte is cast directly to FaceShowType.
                    FaceShowType faceShowType = (FaceShowType)data[1];
                    GameManager.Instance.NetworkPlayerFaceShow(faceShowType);
                    break;
                }
            case (byte)'I':
                {
                    byte[] messageData = new byte[data.Length - 1];
                    for (int i = 1; i < data.Length; i++)
                    {
                        messageData[i - 1] = data[i];
                    }
                    string infoValue = System.Text.Encoding.Default.GetString(messageData);
                    string[] infos = infoValue.Split('@');
                    int weaponId = int.Parse(infos[0]);
                    int scopendId = int.Parse(infos[1]);
                    int bulletId = int.Parse(infos[2]);
                    // The loadout is stored directly; unlike the Photon handler, no change events
                    // are fired here.
                    MatchPlayerInfo otherInfo = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo();
                    otherInfo.weaponId = weaponId;
                    otherInfo.scopeId = scopendId;
                    otherInfo.bulletId = bulletId;
                    GamePlayData.Instance.SetNetworkMatchPlayerInfo(otherInfo);
                    break;
                }
        }
    }

    public static void SendMessageToAllPlayer(byte[] data)
    {
        if (GoogleManager.Instance.Authenticated)
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, data);
    }

    public static void SendMessageToParticipantId(bool isReliable, string participantId, byte[] data)
    {
        if (GoogleManager.Instance.Authenticated)
            PlayGamesPlatform.Instance.RealTime.SendMessage(isReliable, participantId, data);
    }
}
