/*
 * Wraps Photon PUN as a singleton for two-player matches. ConnectPhotonServer connects through the
 * PhotonNetworkManager with the player's PlayFab name, country and id. Update then pumps the
 * networking client by hand each frame, after skipping one, until StopService. Each send method
 * first checks for a connected room, then encodes its data as a one-character type code plus a
 * string payload, joining multiple values with '@'. Quitting leaves the room and stops the peer
 * thread.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using System.Globalization;

public class PhotonRaceManager : MonoBehaviour
{
    public PhotonNetworkManager photonInstance;
    public static PhotonRaceManager instance = null;
    private string PhotonUserName = string.Empty;
    private string PhotonUserId = string.Empty;
    private int MaxPlayer = 2;
    private PlayFabPlayerInfo _selfPlayFabInfo;
    private bool _isStartService = false;
    /// <summary>
    /// Frames to skip once the service starts; at 1, only the first Update decrements it.
    /// </summary>
    private int _waitOneFrameForServices = 1;

    public bool IsConnected
    {
        get
        {
            return PhotonNetwork.IsConnected;
        }
    }
    public bool IsConnectedAndReady
    {
        get { return PhotonNetwork.IsConnectedAndReady; }
    }

    public ClientState State
    {
        get { return PhotonNetwork.NetworkingClient.State; }
    }

    public void Awake()
    {
        Debug.Log("PhotonRaceManager");
        instance = this;
    }

    /// <summary>
    /// The skip counter is not reset here, but StopService resets it, so each restart after a stop
    /// skips one frame again.
    /// </summary>
    public void ConnectPhotonServer()
    {
        _selfPlayFabInfo = GamePlayData.Instance.GetSelfPlayFabInfo();
        PhotonUserName = _selfPlayFabInfo.displayName;
        PhotonUserId = _selfPlayFabInfo.playFabId;
        photonInstance.CallConnect(PhotonUserName,_selfPlayFabInfo.countryCode, PhotonUserId);
        _isStartService = true;
    }

    //加入随机房间
    public void JoinRandomRoom(int sceneIndex)
    {
        photonInstance.JoinRandomRoom(sceneIndex);
    }

    public void LeaveRoom()
    {
        if (PhotonNetwork.CurrentRoom != null)
        {
            Debug.LogError("photonInstance.LeaveRoomNow()");
            // Closing the room before leaving keeps Photon matchmaking from placing new players
            // into it.
            PhotonNetwork.CurrentRoom.IsOpen = false;
            photonInstance.LeaveRoomNow();
        }
    }

    //噢 在photon大厅中
    public bool GetIsInLobby()
    {
        // Returns the connection state rather than lobby membership, and false when no manager is
        // assigned.
        if (photonInstance == null)
        {
            return false;
        }
        return PhotonNetwork.IsConnected;
    }

    public void StopService()
    {
        _isStartService = false;
        _waitOneFrameForServices = 1;
    }

    //游戏结束 销毁所有
    public void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit");
        photonInstance.LeaveRoomNow();
        // Stops the peer thread and clears the manager, so later send calls hit their null check
        // and return.
        PhotonNetwork.NetworkingClient.LoadBalancingPeer.StopThread();
        photonInstance = null;
    }

    public void GameLoop()
    {
        // Service dispatches incoming messages and sends queued outgoing ones.
        PhotonNetwork.NetworkingClient.Service();
    }

    private void Update()
    {
        if (_isStartService)
        {
            // Trace: after ConnectPhotonServer, the first Update turns 1 into 0 and every later
            // Update calls Service.
            if (_waitOneFrameForServices < 1)
            {
                GameLoop();
            }
            else
            {
                _waitOneFrameForServices -- ;
            }
        }
    }

    #region 发送信息
    //类型D 初始化完成
    public void SendSelfReadyForGame()
    {
        // Each send method uses this same guard: it needs a manager, a connection and a current
        // room, and otherwise logs and drops the message.
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        photonInstance.SendMessage_ToAll('D', "1");
    }

    //类型 K 游戏结束
    public void SendGameEnd()
    {
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        photonInstance.SendMessage_ToAll('K', "1");
    }


    //类型I 发送武器信息
    public void SendSelfWeaponInfo()
    {
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        // The payload is "weapon@scope@bullet", e.g. "3@1@2".
        string sendMessage = GamePlayData.Instance.CurrentEquipWeaponId + "@" + GamePlayData.Instance.CurrentEquipScopeID + "@" + GamePlayData.Instance.CurrentEquipBulletId;
        photonInstance.SendMessage_Reliable('I', sendMessage);
    }

    //类型B 发送头像地址
    public void SendSlefImageUrl()
    {
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        string imageUrl = GamePlayData.Instance.GetSelfPlayFabInfo().textureUrl;
        // Skips a null URL or one of five characters or fewer.
        if (imageUrl != null && imageUrl.Length > 5)
        {
            photonInstance.SendMessage_Reliable('B', imageUrl);
        }
    }

    //类型C 发送自己的旋转信息
    public void SendSelfRotation(float x, float y)
    {
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        // Floats are formatted in the invariant culture, which the receiver parses back.
        string rotation = x.ToString(CultureInfo.InvariantCulture) + "@" + y.ToString(CultureInfo.InvariantCulture);
        photonInstance.SendMessage_Reliable('C', rotation);
    }

    //发送点击 状态
    public void SendIsPointDown(bool isDown)
    {
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        // "1" means pressed and "0" released.
        string pointDownDes = isDown ? "1" : "0";
        photonInstance.SendMessage_Reliable('E', pointDownDes);
    }

    //开火状态
    public void SendIsFired(bool isFired, Vector3 hitPoint)
    {
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        // The hit point is sent as "x@y@z" in the invariant culture, e.g. (1.5, 0, -2) becomes
        // "1.5@0@-2".
        string hitPointDes = hitPoint.x.ToString(CultureInfo.InvariantCulture) + "@" + hitPoint.y.ToString(CultureInfo.InvariantCulture) + "@" + hitPoint.z.ToString(CultureInfo.InvariantCulture);
        photonInstance.SendMessage_Reliable('F', hitPointDes);
    }

    //播放表情
    public void SendFaseShow(FaceShowType faceShowType)
    {
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        // The enum is sent as its integer value, e.g. 2 becomes "2".
        string faceShowDes = ((int)faceShowType).ToString();
        photonInstance.SendMessage_Reliable('H', faceShowDes);
    }

    public void SendWindPower(Vector2 winPower)
    {
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        // Joins x and y with '@' using the default float ToString, which follows the current
        // culture.
        string winPowerDes = winPower.x + "@" + winPower.y;
        photonInstance.SendMessage_Reliable('L', winPowerDes);
    }

    public void SendNotFired()
    {
        if (photonInstance == null || !PhotonNetwork.IsConnected || PhotonNetwork.CurrentRoom == null)
        {
            Debug.Log("You Just Not In A Room Now");
            return;
        }
        // Fixed payload; the type code alone carries the meaning.
        string fireDes = "1";
        photonInstance.SendMessage_Reliable('M', fireDes);
    }
    #endregion

    #region 测试
    private void OnGUI()
    {
        // Debug overlay drawn only when the config flag is set, showing client state and region
        // below 200 pixels of spacing.
        if (GameConfig.isShowPhotonState)
        {
            GUIStyle style = new GUIStyle();
            style.fontSize = 35;
            style.fontStyle = FontStyle.Bold;
            style.normal.textColor = Color.red;
            GUILayout.Space(200);
            GUILayout.Label(" Clinet state: " + PhotonNetwork.NetworkingClient.State.ToString() + "  " + PhotonNetwork.NetworkingClient.CloudRegion, style);
        }
    }
    #endregion
}
