/*
 * A singleton MonoBehaviour wraps Google Play Games sign-in, leaderboards, achievements, one cloud
 * save slot and small real-time match messages. ConfigGameServices builds the configuration and
 * activates the platform, and the cloud code casts Social.Active to PlayGamesPlatform, so it
 * relies on that activation having run. Leaderboards, achievements, saving, LoginOut and LeaveRoom
 * do nothing unless Authenticated, which needs both the platform's user flag and the isLoginIn
 * flag that Login sets. Loading runs LoadFromCloud, then LoadGameData, then OnSavedGameDataRead,
 * and ends in _loadFromCloudCallBack. Each match message is a byte array whose first byte is a
 * MessageType tag and whose remaining bytes are the payload, sent to participantId.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

using UnityEngine.UI;

using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using LitJson;




public class GoogleManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so Instance stays null until an Awake has run, and a later Awake replaces an
    /// earlier instance.
    /// </summary>
    static GoogleManager _instance = null;
    /// <summary>
    /// SaveToCloud and LoadFromCloud both open this one name, so they read and write the same slot.
    /// </summary>
    string m_saveName = "SniperShootingKing";


    bool isLoginIn = false;
    public bool IsLoginGoogleIn { get { return isLoginIn;} }


    public static GoogleManager Instance { get { return _instance; } }
    
    public bool Authenticated
    {
        // Either flag being false turns the gated calls below into no-ops, so a sign-out through
        // this class blocks them even before the platform reports the change.
        get { return Social.Active.localUser.authenticated && isLoginIn; }
    }




    private void Awake()
    {
        _instance = this;
    }

    //---------------------------------connect functions
    public void ConfigGameServices()
    {

        Debug.Log("ConfigGameServices0");
        // Adds the profile scope, registers the two empty match and invitation delegates below,
        // and enables saved games, which the cloud methods need.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
            .Builder()
            .AddOauthScope("profile")
            .RequestServerAuthCode(false)
            .WithMatchDelegate(AutoMatchCallBack)
            .WithInvitationDelegate(InvitionCallBack)
            .EnableSavedGames()
            .Build();
        PlayGamesPlatform.DebugLogEnabled = true;
        Debug.Log("ConfigGameServices1");
        // InitializeInstance has to run before Activate, which makes PlayGamesPlatform the
        // Social.Active that the casts below depend on.
        PlayGamesPlatform.InitializeInstance(config);
        Debug.Log("ConfigGameServices3");
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// Login stores this callback and ForceLogOut calls it as well, so Login must run before
    /// ForceLogOut.
    /// </summary>
    System.Action<bool> _loginCallBack = null;
    /// <summary>
    /// login to google
    /// </summary>
    /// <param name="silent">if is true,it shows no ui</param>
    public void Login(bool silent,System.Action<bool> callBack )
    {
        Debug.Log(" Start Authenticate");

        _loginCallBack = callBack;
        
        // When silent is true, sign-in is tried without UI. On success the avatar URL and display
        // name are also pushed to PlayFabManager, if one exists.
        PlayGamesPlatform.Instance.Authenticate((bool isSuccess,string content)=>{
            
            if (isSuccess == true)
            {
                GamePlayData.Instance.IsGoogleLoginIn = true;
                Debug.Log("Success Login In");
                Debug.Log("GooglePlayer userName " + Social.localUser.userName);


                if (PlayFabManager.instance)
                {
                    PlayFabManager.instance.UpdateHeadTextureUrl(PlayGamesPlatform.Instance.GetUserImageUrl());
                    PlayFabManager.instance.UpdateDisplayName(Social.localUser.userName);
                }
            }
            else
            {
                GamePlayData.Instance.IsGoogleLoginIn = false;
                Debug.Log("Failed Login In  " + content);
            }

            // isLoginIn is updated before the callback, so code inside it that reads
            // Authenticated or IsLoginGoogleIn sees the new state.
            isLoginIn = isSuccess ;
            _loginCallBack(isSuccess);

        }, silent);



    }
    /// <summary>
    /// Unlike LoginOut, this signs out whatever the current state is and reports false to the
    /// callback stored by Login.
    /// </summary>
    public void ForceLogOut()
    {
        isLoginIn = false;
        PlayGamesPlatform.Instance.SignOut();
        _loginCallBack(isLoginIn);
    }
    /// <summary>
    /// Does nothing when not Authenticated, and it never calls the login callback.
    /// </summary>
    public void LoginOut()
    {
        if (Authenticated)
        {

            PlayGamesPlatform.Instance.SignOut();
            isLoginIn = false;
        }

    }



    public void ShowLeaderBoard()
    {
        if (Authenticated)
        {
            Social.ShowLeaderboardUI();
        }

    }






    /// <summary>
    /// leaderBoardTag is passed to Social.ReportScore as the leaderboard ID, and the result is only
    /// logged.
    /// </summary>
    public void ReportLeaderBoard(string leaderBoardTag, int num)
    {
        if (Authenticated)
        {
            Social.ReportScore(num, leaderBoardTag, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Report Score Success!");
                }
                else
                {
                    Debug.Log("Report Score Failed!");
                }
            });
        }

    }
    public void ShowAchivement()
    {

        if (Authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }
    public void ReportAchievement()
    {

    }



    /// <summary>
    /// Registered in ConfigGameServices as the match delegate, and its body is empty, so match
    /// notifications are dropped.
    /// </summary>
    private void AutoMatchCallBack(TurnBasedMatch match, bool shouldAutoLaunch)
    {
    }

    /// <summary>
    /// Registered as the invitation delegate with an empty body, so invitations are ignored.
    /// </summary>
    private void InvitionCallBack(Invitation invitation, bool shouldAutoAccept)
    {
    }


    //-------cloud saving methods



    public void SaveToCloud()
    {
        // Opens the slot from cache or network and settles conflicts by longest playtime; SaveGame
        // then receives the opened save.
        if (Authenticated)
        {
            Debug.Log("Saving progress to the cloud... filename: " + m_saveName);
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName,
                DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
                SaveGame);

        }
        else
        {
            Debug.Log("Not authenticated!");
        }
    }


    /// <summary>
    /// On a successful open, serializes GamePlayData.Instance.cloudSaveDataClass to JSON, encodes
    /// it as UTF-8 and commits it over the opened save.
    /// </summary>
    public void SaveGame(SavedGameRequestStatus status, ISavedGameMetadata game)
    {


        if (status == SavedGameRequestStatus.Success)
        {

            string encodeData = JsonMapper.ToJson(GamePlayData.Instance.cloudSaveDataClass);
            byte[] toWriteData = ToBytes(encodeData);

            SavedGameMetadataUpdate.Builder builder;
            builder = new SavedGameMetadataUpdate.Builder();
            // The builder sets nothing, so the commit replaces only the data and leaves
            // description and playtime as they were.
            SavedGameMetadataUpdate updatedMetadata = builder.Build();

            ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, toWriteData, SavedGameWritten);
        }
        else
        {
            Debug.Log("Save Game Error : " + status);
        }
    }




    /// <summary>
    /// A successful write has no follow-up, and a failure is only logged.
    /// </summary>
    private void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
        }
        else
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! SavedFailed");
        }
    }




    public void LoadFromCloud()
    {
        // Uses the same open options as SaveToCloud, so a conflict resolves to the same copy
        // whichever direction runs.
        Debug.Log("Loading game progress from the cloud.");
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, LoadGameData);


    }

    private void LoadGameData(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // A failed open has no save to read, so it reaches OnSavedGameDataRead with its own status.
        if (status != SavedGameRequestStatus.Success)
        {
            OnSavedGameDataRead(status, null);
            return;
        }
        // The bytes reach OnSavedGameDataRead, which also receives failures directly from the
        // branch above.
        savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
    }

    /// <summary>
    /// A successful read of an empty save decodes to an empty string and yields a new default
    /// CloudSavedData, so a first-time player gets defaults rather than null. Any failure passes
    /// null to the callback. With no callback registered, the result is discarded.
    /// </summary>
    private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! LoadSuccess");

            string savedDataJson = FromBytes(data);
            Debug.Log(savedDataJson);
            CloudSavedData cloudSavedData;

            if (savedDataJson == string.Empty || savedDataJson.Length < 1)
            {
                cloudSavedData = new CloudSavedData();
                Debug.Log(cloudSavedData.OwnWeaponIdList + "    1 OwnWeaponIdList");
            }
            else
            {
                cloudSavedData = JsonMapper.ToObject<CloudSavedData>(savedDataJson);
                Debug.Log(cloudSavedData.OwnWeaponIdList + "   2 OwnWeaponIdList");
            }
            Debug.Log(cloudSavedData.OwnWeaponIdList + "    OwnWeaponIdList");

            if (_loadFromCloudCallBack != null)
            {
                Debug.Log(cloudSavedData.OwnWeaponIdList + "   3 OwnWeaponIdList");
                _loadFromCloudCallBack(cloudSavedData);
            }
        }
        else
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! LoadFailed");
            if (_loadFromCloudCallBack != null)
            {
                _loadFromCloudCallBack(null);
            }
        }
    }


    /// <summary>
    /// for load from cloud,call back
    /// </summary>
    public System.Action<CloudSavedData> _loadFromCloudCallBack = null;





    #region === real time ===
    /// <summary>
    /// when match can call this to get information of the players
    /// </summary>
    public string participantId = string.Empty;

    /// <summary>
    /// Read by GetFirstFirePaticilantid and LoadNetworkPlayerHeadImg, and cleared in LeaveRoom.
    /// </summary>
    public bool isInRoom = false;

    /// <summary>
    /// Written by GetFirstFirePaticilantid only when at least two participants are connected.
    /// </summary>
    public bool isSelfFirstFire;

    bool isSelfReadyForGame = false;
    public bool IsSelfReadyForGame
    {
        get { return isSelfReadyForGame; }
        set { isSelfReadyForGame = value; }
    }
    bool isNetworkPlayerReadyForGame = false;
    /// <summary>
    /// Stores the other connected participant in participantId and fires the match-success event
    /// once per non-self participant. It returns the lowest sorted ID as first shooter. Example:
    /// self "p_2", other "p_1": participantId becomes "p_1", the sorted list is [p_1, p_2], the
    /// method returns "p_1", and isSelfFirstFire is false. Outside a room it returns an empty
    /// string and sends nothing.
    /// </summary>
    public string GetFirstFirePaticilantid()
    {
        string id = string.Empty;
        if (isInRoom)
        {

            id = PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;

            List<string> players = new List<string>();
            foreach (Participant p in PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants())
            {
                players.Add(p.ParticipantId);
                if (id != p.ParticipantId)
                {
                    this.participantId = p.ParticipantId;
                    MatchPlayerInfo info = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo();
                    info.playerName = PlayGamesPlatform.Instance.RealTime.GetParticipant(this.participantId).DisplayName;
                    GamePlayData.Instance.SetNetworkMatchPlayerInfo(info);
                    EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Google_Match_Success");
                }
            }
            // Both peers sort the same set of IDs, which lets each side pick the same participant
            // as first shooter.
            players.Sort();
            if (players.Count > 1)
            {
                id = players[0];
                isSelfFirstFire = ( id == PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId);
            }
        }
        // Any non-empty result, including self's own ID when self is the only one connected,
        // triggers sending the avatar URL and weapon info.
        if (id != string.Empty)
        {
            SendSelfUserUserImageUrl();
            SendSelfWeaponInfo();
        }
        return id;

    }




    /// <summary>
    /// send bytes via Message
    /// </summary>
    /// <param name="needToBytesString"> string</param>
    /// <returns></returns>
    #region == byte tools
    byte[] ToBytes(string needToBytesString)
    {
        // Used for cloud save data. The match messages below encode with Encoding.Default instead.
        return Encoding.UTF8.GetBytes(needToBytesString);
    }
    /// <summary>
    /// read from bytes
    /// </summary>
    /// <param name="bytes">bytes which is read by the message</param>
    /// <returns>string encoded by the message</returns>
    string FromBytes(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    #endregion

    /// <summary>
    /// leave the match
    /// </summary>
    public void LeaveRoom()
    {
        // Unauthenticated callers return here. Otherwise isInRoom is cleared and LeaveRoom is
        // called even if no room was flagged.
        if (!Authenticated)
        {
            return;
        }
        if (isInRoom)
        {
            isInRoom = false;
        }
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
    }
    /// <summary>
    /// load google matching player head img
    /// </summary>
    /// <param name="avatarUrl"></param>
    public void LoadNetworkPlayerHeadImg(string avatarUrl)
    {
        // Loads only while in a room with a non-null URL and a LoadingOnces instance present.
        if (isInRoom && avatarUrl != null)
        {
            if (LoadingOnces.Instance != null)
            {
                LoadingOnces.Instance.LoadHeadImage(avatarUrl);
            }
        }

    }
	/// <summary>
	/// 给对面发送自己的googleplay的url，用于下载自己的头像
	/// </summary>
    public void SendSelfUserUserImageUrl()
    {
        Debug.Log("      send url       "+PlayGamesPlatform.Instance.GetUserImageUrl());
        // A payload of N bytes becomes an N+1 byte message, with the MessageType tag at index 0
        // and payload byte i-1 at index i.
        byte[] payload = Encoding.Default.GetBytes(PlayGamesPlatform.Instance.GetUserImageUrl());

        byte[] data = new byte[payload.Length + 1];
        data[0] = (byte)MessageType.UserIamgeUrl;
        for (int i = 1; i < payload.Length + 1; i++)
        {
            data[i] = payload[i - 1];
        }
        RaceManager.SendMessageToParticipantId(true, participantId, data);
    }

    public void SendSelfWeaponInfo()
    {
        // The payload is the three IDs joined by '@', for example "3@1@2" for weapon 3, scope 1
        // and bullet 2.
        string sendWeaponMessage = GamePlayData.Instance.CurrentEquipWeaponId + "@" + GamePlayData.Instance.CurrentEquipScopeID + "@" + GamePlayData.Instance.CurrentEquipBulletId  ;
        byte[] payload = Encoding.Default.GetBytes(sendWeaponMessage);

        byte[] data = new byte[payload.Length + 1];
        data[0] =(byte)MessageType.WeaponInfo;
        for (int i = 1; i < payload.Length + 1; i++)
        {
            data[i] = payload[i - 1];
        }
        RaceManager.SendMessageToParticipantId(true, participantId, data);
    }

	/// <summary>
	/// 给对面发送准备开始
	/// </summary>
    public void SendSelfReadyForGame()
    {

        // Fixed two-byte message made of the tag and the value 1.
        byte[] data = new byte[2];
        data[0] = (byte)MessageType.ReadyFroGame;
        data[1] = 1;

        RaceManager.SendMessageToParticipantId(true, participantId, data);
    }
    /// <summary>
    /// 发送旋转，告知对方转动方向和大小，对方反映到自己身上
    /// </summary>
    public void SendSelfRotation(float x, float y)
    {

        // Angles above the threshold and below 360 are shifted to negative equivalents. For
        // example, y=350 becomes -10, y=30 stays 30, x=340 becomes -20, and x=20 stays 20.
        if (y > 40 && y < 360)
        {
            y -= 360;
        }


        if (x > 30 && x < 360)
        {
            x -= 360;
        }

        // The invariant culture keeps '.' as the decimal mark, so numbers never contain a locale
        // separator. For example, x=-10.5 and y=5 give "-10.5@5".
        string sendRotation = x.ToString(CultureInfo.InvariantCulture) + "@" + y.ToString(CultureInfo.InvariantCulture);
        byte[] payload = Encoding.Default.GetBytes(sendRotation);
        byte[] data = new byte[payload.Length + 1];
        data[0] = (byte)MessageType.Rotation;
        for (int i = 1; i < payload.Length + 1; i++)
        {
            data[i] = payload[i - 1];
        }
        // Rotation is the only message here sent with false as the first argument; every other
        // send passes true.
        RaceManager.SendMessageToParticipantId(false, participantId, data);

    }
	/// <summary>
	/// 
	/// 发送准备射击倒计时开始执行，对方需要执行进入瞄准状态
	/// </summary>
    public void SendIsPointDown(bool isDown)
    {
        byte[] data = new byte[2];
        data[0] = (byte)MessageType.IsPointDown;
        // Encodes the flag as 1 for down and 0 for up in the second byte.
        data[1] = isDown == true ? (byte)1 : (byte)0;
        RaceManager.SendMessageToParticipantId(true, participantId, data);
    }
	/// <summary>
	/// 
	/// 发送开启射击，对方也需要发射子弹
	/// 
	/// </summary>
    public void SendIsFired(bool isFired, Vector3 hitPoint)
    {
        // The hit point travels as "x@y@z" text in the invariant culture, which the receiver parses
        // back. The isFired argument is not sent.
        string hitPointText = hitPoint.x.ToString(CultureInfo.InvariantCulture) + "@" + hitPoint.y.ToString(CultureInfo.InvariantCulture) + "@" + hitPoint.z.ToString(CultureInfo.InvariantCulture);
        byte[] payload = Encoding.Default.GetBytes(hitPointText);
        byte[] data = new byte[payload.Length + 1];
        data[0] = (byte)MessageType.IsFirePoint;
        for (int i = 1; i < payload.Length + 1; i++)
        {
            data[i] = payload[i - 1];
        }
        RaceManager.SendMessageToParticipantId(true, participantId, data);
    }
	/// <summary>
	/// 发送表情，对方也会触发表情动画
	/// </summary>
    public void SendFaseShow(FaceShowType faceShowType)
    {
        byte[] data = new byte[2];
        data[0] = (byte)MessageType.ShowFace;
        // Only one byte carries the face type, so the enum value is truncated to its low byte by
        // the cast.
        data[1] = (byte)faceShowType;
        RaceManager.SendMessageToParticipantId(true, participantId, data);
    }

    public void SendWindPower()
    {

    }
    #endregion
}
