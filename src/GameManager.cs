/*
 * Runs one shooting match scene, in either single-player or network fight mode. Awake registers
 * the shared Instance and reads the mode and per-shot time limit; Start builds the scene model,
 * the target and the players, then sets the first target distance. In single mode one local player
 * keeps shooting until the level's needed ring total is reached; in network mode two players take
 * turns with only the current one active, and per-player turn counts decide when a new round, a
 * battle round or the end begins. Pressing starts PrepareShooting, which arms _isCanFire after the
 * loading animation; releasing fires, and ShoottedTarget, WaitForNextFire and ResetPlayer carry
 * the result on to a reset or a turn change. A repeating invoke drains the UI timer,
 * WaitForeFireMaxTime turns a timeout into a zero-score shot, and assigning GameState.End opens
 * the settlement screen two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Scene controller that the rest of the game reaches through Instance; each Awake overwrites
/// Instance, so the most recently awakened manager is the one found.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and never cleared here; UpdateWindPower also calls back through it rather
    /// than through this.
    /// </summary>
    public static GameManager Instance = null;

    /// <summary>
    /// Optional movement component; SplineMovePause and SplineMoveResume do nothing while it is
    /// null.
    /// </summary>
    [HideInInspector] public SWS.splineMove _splineMove;
    /// <summary>
    /// If not set in the Inspector, CreatePlayer looks it up in the scene; later methods call
    /// SetCanDrag and SetCannotDrag on it without a null check, so it must be found by then.
    /// </summary>
    [SerializeField] public PlayerDragCode _dragCode;
    [HideInInspector] public GunBullet currentFireBullet;  //射击枪管预设

    /// <summary>
    /// Becomes true only at the end of PrepareShooting, after the whole loading animation;
    /// PlayerFire, SelfFire and the timeout clear it, and a release while it is true fires instead
    /// of cancelling.
    /// </summary>
    public bool _isCanFire; //能否射击
    /// <summary>
    /// PrepareShooting clears it on each press and ResetPlayer clears it after each shot;
    /// PrepareShooting auto-fires in single mode only if it is still false after the full wait.
    /// </summary>
    public bool _isFired = false;//已经射击了
    Vector3 _hitPoint;       //击中点

    /// <summary>
    /// Degrees produced by GetArrowAngle from the wind vector; forced to 0 when the no-wind prop is
    /// used.
    /// </summary>
    public float windPowerAngle = 90f;//风速的角度
    /// <summary>
    /// Zeroed in InitGameMessage and whenever UpdateWindPower runs with the no-wind prop; otherwise
    /// UpdateWindPower leaves its current value as it is.
    /// </summary>
    public float windPower2UI = 0; //可视化风速
    //玩家射击打在碟子时把标志赋值 prefab里碟子需要一个组件HitTarget
    [HideInInspector] public HitTagetModelType _hitTargetModelType = HitTagetModelType.Circle;
    /// <summary>
    /// Last raycast result passed to ShoottedTarget; WaitForNextFire reads its transform later to
    /// reset the target that was hit.
    /// </summary>
    private RaycastHit _hitted;

    /// <summary>
    /// Parent for the instantiated scene model, found by name in InitGameMessage.
    /// </summary>
    private Transform _environmentTrans;
    public Transform targetModelRootTransform; //标靶根节点

    /// <summary>
    /// WaitForNextFire moves the target root back to this position in single mode after each shot.
    /// </summary>
    [HideInInspector] public Vector3 oldTargetModelPosition;
    [HideInInspector] public bool isUsedBigProp = false;
    [HideInInspector] public bool isUsedNoWindProp = false;

    /// <summary>
    /// In network mode this gates input: PlayerStateChange and PointDownAction reject presses
    /// during the opponent's turn while it is false. It is set from the master-client flag or the
    /// AI roll in DecisionFirstShooting, restored in PlayerChange, and cleared by firing or by a
    /// timeout.
    /// </summary>
    private bool _isSelfCanPrepare = true;  //是否可以准备射击
                                            //玩家玩家自己
    [HideInInspector] public LocalPlayer selfPlayer;
    //网络玩家
    [HideInInspector] public LocalPlayer networkPlayer;

    [HideInInspector] public MatchPlayerInfo selfMatchPlayerInfo;//自己的网络玩家信息
    [HideInInspector] public MatchPlayerInfo networkPlayerInfo;//网络对手玩家信息

    /// <summary>
    /// The one player whose turn it is and whose object is active; ChangePlayerState flips it
    /// between selfPlayer and networkPlayer, so in network mode both must exist.
    /// </summary>
    LocalPlayer _nowPlayPlayer;    //现在准备射击的玩家
    private GameMode _gameMode;   // 玩法模式
    /// <summary>
    /// Increases on each single-mode hit on a HitTarget when the level lists more than one
    /// distance; WaitForNextFire uses it as the index of the next distance while it is still inside
    /// the list.
    /// </summary>
    private int _localDistanceIndex = 0;  //单机模式的射击次数

    /// <summary>
    /// Set only by CheckIsPlayerLeaveTheGame and passed to Settlement.Init, so the settlement
    /// screen can show the win as a forfeit.
    /// </summary>
    bool _isNetworkPlayerLeavedGame = false;//对手中途离开了

    /// <summary>
    /// 射击了几个环
    /// </summary>
    private int _totalHittedRingNumber = 0;
    /// <summary>
    /// Accumulated only through AddHittedRingNumber; the single-mode end check and the bronze-medal
    /// win test both compare against it.
    /// </summary>
    public int TotalHittedRingNumber
    {
        get { return _totalHittedRingNumber; }
        set { _totalHittedRingNumber = value; }
    }

    /// <summary>
    ///游戏状态
    /// </summary>
    private GameState _currentGameState;
    /// <summary>
    /// Every assignment runs ChangeGameState, even one that repeats the current value, so assigning
    /// End twice repeats the settlement steps. Some methods read _currentGameState directly, which
    /// returns the same value.
    /// </summary>
    public GameState CurrentGameState
    {
        set
        {
            _currentGameState = value;
            ChangeGameState(_currentGameState);
        }
        get { return _currentGameState; }
    }

    /// <summary>
    ///子弹数目
    /// </summary>
    private int _bulletNum;
    /// <summary>
    /// The setter also runs BulletAnimationByBulletNum; in single mode a value of 1 or 0 marks the
    /// gun's last-bullet flag, and 2 or more clears it.
    /// </summary>
    public int BulletNum
    {
        get { return _bulletNum; }
        set
        {
            _bulletNum = value;
            BulletAnimationByBulletNum(_bulletNum);
        }
    }

    /// <summary>
    /// Picked once per scene in Start; it chooses the bullet-hole prefab list, the hole scale and
    /// the hit sound for the whole match.
    /// </summary>
    TargetHittedType _hittedType;

    /// <summary>
    /// In a battle round, the scaled distance from the hit point to the target's middle marker, or
    /// -1 for a miss or timeout; GamingPlane receives each value as it is set.
    /// </summary>
    public float selfToTargetMiddleCircleDistance = 0;//自己打得目标环与最小环之间的距离
    public float networkToTargetMiddleCircleDistance = 0;//对手打得目标环与最小环之间的距离

    /// <summary>
    /// Next Time.time at which Update may send the self player's rotation; because it is checked
    /// once per Update, at most one send happens per frame.
    /// </summary>
    float targetSendTime = 0;       //发送数据时间戳
    bool isSend;         //是否可以发送数据
    /// <summary>
    /// Set when the local player leaves mid-match; it keeps the connectivity check in Update from
    /// triggering the leave path again and stops AIPreparePlayer from scheduling the AI.
    /// </summary>
    public bool isMiddleLeaveTheGame;//是否中途离开游戏

    /// <summary>
    /// Turn counters raised by UpdateShootTimes, by 1 normally and by 2 in a battle round;
    /// ChangeRoundPlayer starts a new round once both reach 2, so a normal round is two turns each
    /// and a battle round one turn each.
    /// </summary>
    [HideInInspector] public int _selfShootTimes = 0;          //自己射击了几次
    [HideInInspector] public int _networkPlayerShootTimes = 0; //网络玩家射击了几次

    /// <summary>
    /// Seconds per turn, chosen by mode from GameConfig; it is both the timeout length and the
    /// divisor for the timer bar's fill.
    /// </summary>
    float waitforFireMaxTime = 0f;            //最大射击时间  要是单机关卡
    /// <summary>
    /// These two flags stop the round-2 and round-3 voice lines from replaying when PlayerChange
    /// runs several times within the same round.
    /// </summary>
    private bool _isSet2Played = false;       //第2环语音是否播过
    private bool _isSet3Played = false;       //第3环语音是否播过

    /// <summary>
    /// 初始化游戏信息
    /// 1.场景模型名字 2：目标标靶2D图片 名字 
    /// </summary>
    private void Awake()
    {
        // Instance and the mode must be set in Awake because Start's InitGameManager reads
        // _gameMode and _environmentTrans, and other objects may read Instance in their own Start.
        Instance = this;
        InitGameMessage();
    }

    // Use this for initialization
    void Start()
    {
        // In network mode this already runs DecisionFirstShooting through CreatePlayer, so
        // _nowPlayPlayer is known when the delayed wind update below checks it.
        InitGameManager();
        _isFired = false;

        // After a short delay the first wind update runs, except when a network fight opens on the
        // opponent's turn.
        GameUtility.GetInstance().DelayTime(0.1f, () =>
        {
            if (_gameMode == GameMode.NetWorkFight && _nowPlayPlayer == networkPlayer)
            {

            }
            else
            {
                UpdateWindPower(false);
            }
        });
        // The integer Random.Range(1, 100) returns 1 to 99, so the remainder is 0 or 1, and that
        // value is cast to TargetHittedType; for example, 37 gives 1 and 42 gives 0.
        _hittedType = (TargetHittedType)(UnityEngine.Random.Range(1, 100) % 2);
    }
    //初始化游戏信息
    private void InitGameMessage()
    {
        // GameObject.Find returns null when no object named Environment is active, and reading
        // .transform on that null throws, so the scene must contain it.
        _environmentTrans = GameObject.Find("Environment").transform;
        //初始化风力为0
        windPower2UI = 0;
        //游戏玩法
        _gameMode = GamePlayData.Instance.GetGameMode();
        // Both the timeout coroutine and the timer bar use this value, so the two modes differ
        // only in the GameConfig constant chosen here.
        waitforFireMaxTime = GamePlayData.Instance.GetGameMode() == GameMode.NetWorkFight ? GameConfig.networkWaitForFire : GameConfig.singleWaitForFire;
        // Runs once per scene load, before any shot can record a result.
        GamePlayData.Instance.ClearSettlement();
    }

    void OnEnable()
    {
        // Applies the stored settings right away, because the listener below reacts only to later
        // changes.
        SoundVolumeChanged();

        // Each listener added here is removed in OnDisable with the same delegate, so disabling
        // and re-enabling the object keeps one registration per event.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Sound_Vloume_Changed", SoundVolumeChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("OnPlayerLeavedTheGame_Network", CheckIsPlayerLeaveTheGame);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("OnPlayerLeavedTheGame_Self", OnSelfLeaveTheGame);
        // The bool tells OnAppFocus whether the app is going to the background (true) or coming
        // back (false).
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<bool>("On_Application_Run_InBackground", OnAppFocus);

    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Sound_Vloume_Changed", SoundVolumeChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("OnPlayerLeavedTheGame_Network", CheckIsPlayerLeaveTheGame);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("OnPlayerLeavedTheGame_Self", OnSelfLeaveTheGame);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<bool>("On_Application_Run_InBackground", OnAppFocus);
    }
    private void OnDestroy()
    {
        // The shared references on GamePlayData are cleared before the player objects are
        // destroyed, so those two fields do not keep pointing at destroyed players.
        GamePlayData.Instance.selfLocalPlayer = null;

        if (selfPlayer != null)
        {
            GameObject.Destroy(selfPlayer.gameObject);
        }

        GamePlayData.Instance.networkPlayer = null;

        if (networkPlayer != null)
        {
            GameObject.Destroy(networkPlayer.gameObject);
        }
    }

    private void Update()
    {
        // Keyboard shortcuts that force the self player's state or run the self-leave path; they
        // act regardless of mode or turn.
        if (Input.GetKeyDown(KeyCode.W))
            selfPlayer.playerState = PlayerState.Loading;
        else if (Input.GetKeyDown(KeyCode.S))
            selfPlayer.playerState = PlayerState.Prepare;
        else if (Input.GetKeyDown(KeyCode.Q))
            OnSelfLeaveTheGame();

        //发送自己的位置信息
        if (_nowPlayPlayer == selfPlayer && _gameMode == GameMode.NetWorkFight && !networkPlayer.isAI)
        {
            // This runs only on the self player's turn against a human opponent; the mode check
            // comes before the networkPlayer access, so a null networkPlayer in single mode is
            // never touched.
            if (Time.time > targetSendTime)
            {
                targetSendTime = Time.time + waitSendTime;

                if (PhotonRaceManager.instance != null)
                {
                    // Sends the first child's local pitch and the root's local yaw, the two angles
                    // the opponent side applies through SetNetworkPlayerRotation.
                    PhotonRaceManager.instance.SendSelfRotation(selfPlayer.transform.GetChild(0).localEulerAngles.x, selfPlayer.transform.localEulerAngles.y);
                }
            }
        }

        // Losing internet access during play is treated as the local player leaving, once, and not
        // after the game has ended.
        if (Application.internetReachability == NetworkReachability.NotReachable && CurrentGameState != GameState.End && !isMiddleLeaveTheGame)
        {
            OnSelfLeaveTheGame();
        }
    }

    ///<summary>
    ///初始化游戏管理器
    ///<summary>
    private void InitGameManager()
    {
        // Runs before the mode switch, which then uses FireGameManager.GetInstance().
        FireGameManager.InitGameManager();
        //场景模型名字 2：目标标靶2D图片 名字
        string sceneName = "Scene1";
        string targetPrefabName = "stand01_figure";
        int distance = 70;

        switch (_gameMode)
        {
            case GameMode.Single:
                // Single mode reads the level selected by TargetLocalLevelIndex; the first entry
                // of its targetDistance list becomes the opening distance, and WaitForNextFire
                // walks the later entries.
                var info = GamePlayData.Instance.level2LevelInfo[GamePlayData.Instance.TargetLocalLevelIndex];
                //初始化关卡信息
                FireGameManager.GetInstance().InitLocalLevelInfo(info);

                //游戏界面初始化
                GamingPlane.Instance.SetLocalInfo(info);

                sceneName = info.sceneName;
                targetPrefabName = info.targetRunPrefabName;
                distance = info.targetDistance[0];


                break;
            case GameMode.NetWorkFight:
                sceneName = GamePlayData.Instance.currentClassicLevelInfo.sceneName;
                targetPrefabName = GamePlayData.Instance.currentClassicLevelInfo.targetName;
                distance = GamePlayData.Instance.currentClassicLevelInfo.distance;

                // One second after setup the start sound plays and the opponent-left flag is
                // checked, in addition to the event-driven check.
                GameUtility.GetInstance().DelayTime(1, () =>
                {
                    AudioManager.instance.PlayEffect(SoundType.Sound_PVPStart);
                    CheckIsPlayerLeaveTheGame();
                });

                break;
        }

        //场景模型
        CreateScenesModel(sceneName);
        //目标模型
        CreateTargetModel(targetPrefabName);
        //网络玩家
        CreatePlayer();

        // HitTarget.instance is expected to be set by the target just created; the chosen distance
        // is applied to it.
        HitTarget.instance.SetDistance(distance);
    }

    /// <summary>
    /// 检查网络玩家是否离开
    /// </summary>
    void CheckIsPlayerLeaveTheGame()
    {
        // The check applies only to a human opponent who has left before the end. Coroutines and
        // invokes are stopped first so no pending timeout or AI step fires behind the dialog, and
        // confirming the dialog sets End, which opens settlement with the forfeit flag.
        if (networkPlayer != null && !networkPlayer.isAI && GamePlayData.Instance.IsNetworkPlayerLeavedTheGame && CurrentGameState != GameState.End)
        {
            StopAllCoroutines();
            CancelInvoke();
            _isNetworkPlayerLeavedGame = true;

            UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
            (UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu)).GetComponent<CommonSecondLevelMenu>().Init(() =>
            {
                CurrentGameState = GameState.End;
            }, "Tips!", "The opponent ran away and you won.");
        }
    }

    /// <summary>
    /// 游戏切好
    /// </summary>
    void OnAppFocus(bool isOut)
    {
        // Leaving for the background while the self player is armed fires the shot at once, so the
        // turn is not held open while the app is paused.
        if (isOut)
        {
            if (_nowPlayPlayer == selfPlayer && _isCanFire)
            {
                SelfFire();
            }
        }
        if (!isOut)
        {
            // On return, a background time above 15 (as counted by LoadingOnces) is treated like
            // the local player leaving.
            if (LoadingOnces.Instance._runInBackGroundTime > 15)
            {
                OnSelfLeaveTheGame();
            }
        }
    }
    /// <summary>
    /// 玩家离开游戏
    /// </summary>
    void OnSelfLeaveTheGame()
    {
        // In network mode, leaving before the end quits the room and sends the player to the Lobby
        // after the dialog. In single mode this happens only when not offline and also calls
        // SpentRedHeart; an offline single game is left running.
        if (_gameMode == GameMode.NetWorkFight && CurrentGameState != GameState.End)
        {
            isMiddleLeaveTheGame = true;

            // Pending timeouts, AI steps and the timer invoke are cancelled so nothing advances
            // the match while the dialog is shown.
            StopAllCoroutines();
            CancelInvoke();

            PhotonRaceManager.instance.LeaveRoom();

            UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
            (UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu)).GetComponent<CommonSecondLevelMenu>().Init(() =>
            {
                LoadScenesManager.Instance.LoadScene("Lobby");
            }, "Tips!", "Disconnect. Please check the network.");
        }
        else if (_gameMode == GameMode.Single && CurrentGameState != GameState.End)
        {
            if (!GamePlayData.Instance.IsOffline)
            {
                isMiddleLeaveTheGame = true;
                GamePlayData.Instance.SpentRedHeart();

                StopAllCoroutines();
                CancelInvoke();
                UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
                (UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu)).GetComponent<CommonSecondLevelMenu>().Init(() =>
                {
                    LoadScenesManager.Instance.LoadScene("Lobby");
                }, "Tips!", "Disconnect. Please check the network.");
            }

        }
    }
    /// <summary>
    /// 根据子弹数目换子弹动画
    /// </summary>
    /// <param name="bulletNum"></param>
    private void BulletAnimationByBulletNum(int bulletNum)
    {
        if (_gameMode == GameMode.Single)
        {
            selfPlayer.gunFireInstance.IsLAstBulletFire = bulletNum <= 1 ? true : false;
        }
    }
    /// <summary>
    /// 声音大小改变
    /// </summary>
    void SoundVolumeChanged()
    {
        // The two archive flags are copied onto AudioManager; the second flag sets the
        // sound-effects switch.
        AudioManager.instance.isMusicVolumeOn = ArchiveData.GetInstance().GetMusicIsOn();
        AudioManager.instance.isSoundVolumeOn = ArchiveData.GetInstance().GetMusicAndParticle();
    }
    ///<summary>
    ///创建场景模型
    ///<summary>
    private void CreateScenesModel(string sceneName)
    {
        // The model is parented under Environment. Music is chosen by scene name, and any name not
        // listed falls back to the forest track, the same one Scene1 uses.
        GameObject scene = Instantiate(ResourceManager.GetInstance().GetSceneModel(sceneName), _environmentTrans);
        switch (sceneName)
        {
            //森林
            case "Scene1":
                AudioManager.instance.PlayBackGroundMusic(MusicType.Music_forest, true);
                break;
            //夜城
            case "Scene2":
                AudioManager.instance.PlayBackGroundMusic(MusicType.Music_nightcit, true);
                break;
            case "Scene3":
                AudioManager.instance.PlayBackGroundMusic(MusicType.Music_Water, true);
                break;
            //丛林
            case "Scene4":
                AudioManager.instance.PlayBackGroundMusic(MusicType.Music_survival, true);
                break;
            //冰雪
            case "Scene5":
                AudioManager.instance.PlayBackGroundMusic(MusicType.Music_SnowIce, true);
                break;
            default:
                AudioManager.instance.PlayBackGroundMusic(MusicType.Music_forest, true);
                break;

        }
    }
    //创建标靶模型
    private void CreateTargetModel(string targetName)
    {
        // The target is created at the prefab's own position; its root transform is kept so
        // WaitForNextFire can move it back to oldTargetModelPosition.
        GameObject target = Instantiate(ResourceManager.GetInstance().GetHitTarget(targetName));
        targetModelRootTransform = target.transform;
    }
    //创建玩家模型
    private void CreatePlayer()
    {
        // Fallback for a missing Inspector reference; if the scene has no PlayerDragCode either,
        // the SetCanDrag calls below fail.
        if (_dragCode == null && FindObjectOfType<PlayerDragCode>() != null)
        {
            _dragCode = FindObjectOfType<PlayerDragCode>();
        }

        switch (_gameMode)
        {
            case GameMode.Single://单机模式
                 //自己老玩家
                selfPlayer = Instantiate(ResourceManager.GetInstance().GetLocalPlayer());
                selfPlayer.gameObject.transform.localScale = Vector3.one;
                selfPlayer.gameObject.name = "SelfPlayer";

                _nowPlayPlayer = selfPlayer;

                // The loadout events fire right after creation so the new player receives them;
                // the trailing bool is false for the self player here and true for the opponent
                // below.
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int, bool>("On_Selected_Weapon_Changed", GamePlayData.Instance.CurrentEquipWeaponId, false);
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int, bool>("On_Selected_Scope_Changed", GamePlayData.Instance.CurrentEquipScopeID, false);
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int, bool>("On_Selected_Bullet_Changed", GamePlayData.Instance.CurrentEquipBulletId, false);

                _dragCode.SetCanDrag();
                break;

            case GameMode.NetWorkFight://网络对战模式

                selfMatchPlayerInfo = GamePlayData.Instance.GetSelfMatchPlayerInfo();
                networkPlayerInfo = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo();

                selfPlayer = Instantiate(ResourceManager.GetInstance().GetLocalPlayer());
                selfPlayer.gameObject.transform.localScale = Vector3.one;
                selfPlayer.isNetworkPlayer = false;
                selfPlayer.gameObject.name = "SelfPlayer";

                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int, bool>("On_Selected_Weapon_Changed", GamePlayData.Instance.CurrentEquipWeaponId, false);
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int, bool>("On_Selected_Scope_Changed", GamePlayData.Instance.CurrentEquipScopeID, false);
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int, bool>("On_Selected_Bullet_Changed", GamePlayData.Instance.CurrentEquipBulletId, false);

                // Both players start hidden; DecisionFirstShooting activates only the one who
                // shoots first.
                selfPlayer.gameObject.SetActive(false);

                //场景网络玩家
                networkPlayer = Instantiate(ResourceManager.GetInstance().GetLocalPlayer());
                networkPlayer.gameObject.transform.localScale = Vector3.one;
                networkPlayer.isNetworkPlayer = true;                //标志为网络玩家
                // The AI flag decides whether turns are driven locally by AIPreparePlayer or by
                // network messages.
                networkPlayer.isAI = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().isAI;
                networkPlayer.ChangeNetworkPlayerCameraRotation();
                networkPlayer.gameObject.name = "NetworkPlayer";

                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int, bool>("On_Selected_Weapon_Changed", networkPlayerInfo.weaponId, true);
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int, bool>("On_Selected_Scope_Changed", networkPlayerInfo.scopeId, true);
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int, bool>("On_Selected_Bullet_Changed", networkPlayerInfo.bulletId, true);

                networkPlayer.gameObject.SetActive(false);

                DecisionFirstShooting();
                break;

        }


    }

    /// <summary>
    /// 决定先手
    /// </summary>
    void DecisionFirstShooting()
    {
       
        // Against the AI, a roll from 1 to 99 gives the self player the first turn when it is
        // above 30, which is 69 of the 99 values; a roll of 31 means the self player goes first,
        // and 30 means the AI does.
        if (networkPlayerInfo.isAI)
        {
            int firstShooterRoll = UnityEngine.Random.Range(1, 100);

            _nowPlayPlayer = firstShooterRoll > 30 ? selfPlayer : networkPlayer;
            _nowPlayPlayer.gameObject.SetActive(true);

            Debug.Log(firstShooterRoll + "        " + (firstShooterRoll > 99) + "     " + _nowPlayPlayer.name);
            if (_nowPlayPlayer != selfPlayer)
            {
                // When the AI opens, its turn is scheduled at once and self input is blocked until
                // PlayerChange hands the turn back.
                AIPreparePlayer();
                _isSelfCanPrepare = false;
            }

            // After two seconds the round-1 sound and turn tip are shown, and roundNum is reset so
            // the round-2 and round-3 voice checks in PlayerChange count from this start.
            StartCoroutine(DelayTimeCallBack(2f, () =>
            {
                AudioManager.instance.PlayEffect(SoundType.Sound_Set1);
                GamingPlane.Instance.ShowTurnTips(_nowPlayPlayer == selfPlayer);
                GamePlayData.Instance.roundNum = 0;
            }));

        }
        else
        {
            targetSendTime = Time.time;
            // Against a human, the master client always shoots first, so both sides reach the same
            // order without exchanging a roll.
            _isSelfCanPrepare = PhotonRaceManager.instance.photonInstance.selfPhotonPlayer.IsMasterClient;//判断自己是否第一个射击
            _nowPlayPlayer = _isSelfCanPrepare ? selfPlayer : networkPlayer;
            _nowPlayPlayer.gameObject.SetActive(true);
            _nowPlayPlayer.CheckIsChangedPackageItem();

            StartCoroutine(DelayTimeCallBack(2f, () =>
            {
                AudioManager.instance.PlayEffect(SoundType.Sound_Set1);
                GamingPlane.Instance.ShowTurnTips(_isSelfCanPrepare);
                GamePlayData.Instance.roundNum = 0;
            }));

            SetNetworkPlayerCanShooting();
        }

        // Counts the opening turn for whoever starts; PlayerChange counts every turn after it,
        // which keeps the two counters in step for ChangeRoundPlayer.
        UpdateShootTimes(false);

        // StartInvokingTime starts the timer bar for either side. Because it cancels before
        // starting, its second call inside WaitForeFireMaxTime still leaves a single repeating
        // invoke.
        GameUtility.GetInstance().DelayTime(0.01f, () =>
        {
            if (_isSelfCanPrepare)
            {
                // Started by name so that StopCoroutine("WaitForeFireMaxTime") in SelfFire can
                // cancel it; a coroutine started by reference cannot be stopped by name.
                StartCoroutine("WaitForeFireMaxTime");

                _dragCode.SetCanDrag();
            }
            StartInvokingTime();
        });
    }

    private void SetNetworkPlayerCanShooting()
    {
    }

    /// <summary>
    /// Helper that runs the callback after the given seconds, as a coroutine of this component, so
    /// StopAllCoroutines in the leave paths also drops it.
    /// </summary>
    System.Collections.IEnumerator DelayTimeCallBack(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }

    /// <summary>
    /// Applies a received pitch and yaw only while the current player allows remote rotation. A
    /// pair of zeros updates the targets but is not queued; for example, (0, 0) sets both targets
    /// to 0 and enqueues nothing.
    /// </summary>
    public void SetNetworkPlayerRotation(float x, float y)
    {
        if (_nowPlayPlayer.isCanStartNetworkplayerRotate)
        {
            _nowPlayPlayer.networkPlayerRotateTargetX = x;
            _nowPlayPlayer.networkPlayerRotateTargetY = y;

            if (x != 0 || y != 0)
            {
                _nowPlayPlayer._xRotationQueue.Enqueue(x);
                _nowPlayPlayer._yRotationQueue.Enqueue(y);

            }
        }
    }
    #region 玩家逻辑

    ///开始新的一局
    public void StartNewRound(Action completeCallBack)
    {
        // Incremented before the UI update, so GamingPlane shows the new round number; the
        // callback runs once the UI has finished.
        GamePlayData.Instance.roundNum++;

        //在游戏界面中展示轮数
        GamingPlane.Instance.UpdateVictoryTimes(completeCallBack);
    }

    ///结束本局，由下一个玩家来射击
    public void ChangeRoundPlayer()
    {
        // The turn is handed over first, then the counters are checked. Starting with the self
        // player: counts go 1/0, 1/1, 2/1, 2/2, and on the next hand-over both are 2, so they
        // reset and a new round begins with the self player counted again. With self 2 and
        // opponent 1, the turn just switches.
        AudioManager.instance.StopLoopEffect();
        ChangePlayerState();

        if (_selfShootTimes >= 2 && _networkPlayerShootTimes >= 2)
        {
            // Both counters return to 0 before the new round, so the first PlayerChange of that
            // round counts from zero.
            UpdateShootTimes(true);            //清0

            StartNewRound(() =>
            {
                CheckCurrentRoundState(true);
            });
        }
        else
        {
            CheckCurrentRoundState();
        }
    }

    //射击次数更新
    void UpdateShootTimes(bool isClear)
    {
        if (isClear)
        {
            _selfShootTimes = 0;
            _networkPlayerShootTimes = 0;
        }
        else
        {
            if (_nowPlayPlayer == selfPlayer)
            {
                // A battle round adds 2, so a single shot each reaches the threshold of 2 in
                // ChangeRoundPlayer and ends that round.
                _selfShootTimes = GamePlayData.Instance.GetIsNeedBattleRound() ? _selfShootTimes + 2 : _selfShootTimes + 1;
            }
            else
            {
                _networkPlayerShootTimes = GamePlayData.Instance.GetIsNeedBattleRound() ? _networkPlayerShootTimes + 2 : _networkPlayerShootTimes + 1;
            }
        }
    }

    //校验当前状态，如果需要对战轮 or 结束游戏 切换逻辑
    void CheckCurrentRoundState(bool isNewRound = false)
    {
        // Only the start of a new round can switch to a battle round or end the game; between
        // turns of a round this just hands over.
        if (isNewRound)
        {
            bool isNeedBattleRound = GamePlayData.Instance.GetIsNeedBattleRound();

            if (isNeedBattleRound)
            {//需要决定比赛 射击目标为中心点
                // The state changes before the tip is shown, so the next ShoottedTarget already
                // records a distance instead of a score.
                CurrentGameState = GameState.BattleRound;
                GamingPlane.Instance.BattleTips(() =>
                {
                    PlayerChange();
                });
            }
            else
            {//结束游戏或交换人进行射击
                // When the game has ended, PlayerChange still runs but returns at once on the End
                // state.
                if (GamePlayData.Instance.GetIsGameEnd())
                {
                    CurrentGameState = GameState.End;

                    _dragCode.SetCannotDrag();
                }

                //玩家切换
                PlayerChange();
            }
        }
        else
        {//玩家切换
            PlayerChange();
        }
    }
    /// <summary>
    /// 改变玩家状态
    /// </summary>
    void ChangePlayerState()
    {
        // The outgoing player is reset and hidden before the swap, and the incoming one is shown
        // and reset, so only one player object is ever active.
        _nowPlayPlayer.playerState = PlayerState.Prepare;  //射击玩家状态
        _nowPlayPlayer.gameObject.SetActive(false);
        _nowPlayPlayer = _nowPlayPlayer == selfPlayer ? networkPlayer : selfPlayer;  //玩家状态

        _nowPlayPlayer.gameObject.SetActive(true);
        _nowPlayPlayer.CheckIsChangedPackageItem();

        _nowPlayPlayer.playerState = PlayerState.Prepare;

        _nowPlayPlayer.gunFireInstance.ResetPlayer();
        // For one second after a hand-over no press is accepted; after that, presses are allowed
        // only if the incoming player is the self player.
        StartCoroutine(DelayTimeCallBack(1, () =>
        {
            _isSelfCanPointDown = _nowPlayPlayer == selfPlayer;//轮到别人又可以按下
        }));
    }
    /// <summary>
    /// 玩家切换
    /// </summary>
    private void PlayerChange()
    {
        // Once the match has ended, no turn is counted, no timer starts and no wind changes.
        if (CurrentGameState == GameState.End)
            return;

        bool isSelfPlayer = false;
        isSelfPlayer = _nowPlayPlayer == selfPlayer;

        // Counts the turn that is starting, which is the newly swapped player's.
        UpdateShootTimes(false);

        if (isSelfPlayer)
        {
            _dragCode.SetCanDrag();

            _isSelfCanPrepare = true;//自己又可以准备射击了
            GamingPlane.Instance.ShowTurnTips(true);
            StartCoroutine("WaitForeFireMaxTime");
        }
        else
        {
            // An AI opponent schedules its own shot; a human opponent's shot arrives through
            // network calls, so only the timer bar is started for it.
            if (networkPlayer != null && networkPlayer.isAI)
            {
                AIPreparePlayer();
            }
            else
            {
                SetNetworkPlayerCanShooting();
                StartInvokingTime();
            }

            _dragCode.SetCannotDrag();
            GamingPlane.Instance.ShowTurnTips(false);
        }

        // The wind is redrawn for each new turn.
        if (_currentGameState != GameState.End)
        {
            UpdateWindPower();
        }

        // roundNum starts at 0 in DecisionFirstShooting and rises in StartNewRound, so these lines
        // play the round-2 and round-3 voice once each, on the first hand-over of those rounds.
        if (GamePlayData.Instance.roundNum == 1 && !_isSet2Played)
        {
            AudioManager.instance.PlayEffect(SoundType.Sound_Set2);
            _isSet2Played = true;
        }
        if (!_isSet3Played && GamePlayData.Instance.roundNum == 2)
        {
            AudioManager.instance.PlayEffect(SoundType.Sound_Set3);
            _isSet3Played = true;
        }
    }
    /// <summary>
    /// 如果网络玩家 没射击 有两种情况要做处理
    /// 1：网络玩家选中了目标点就没有动了 2：还没有选目标点
    /// </summary>
    /// <returns></returns>
    public void OnNetworkPlayerNotFired()
    {
        // Handles an opponent turn that ran out, in the same way WaitForeFireMaxTime handles the
        // self player's. In a battle round the opponent's distance becomes -1 (invalid), and a
        // zero score is recorded as a timeout, not a miss.
        if (CurrentGameState == GameState.BattleRound)
        {
            networkToTargetMiddleCircleDistance = -1;
        }

        AddHittedRingNumber(0, false, true);
        _dragCode.SetCannotDrag();//不可拖动
        _isSelfCanPrepare = false;
        ReducingFillAmountValueToZero();

        SplineMoveResume();

        _nowPlayPlayer.playerState = PlayerState.Prepare;   //玩家状态

        _nowPlayPlayer.gunFireInstance.ResetPlayer();


        // The delayed ResetPlayer(true) runs ChangeRoundPlayer in network mode, so the turn passes
        // back to the self player.
        GameUtility.GetInstance().DelayTime(0.1f, () =>
        {
            ResetPlayer(true);
        });
    }

    /// <summary>
    /// Interval added to targetSendTime after each rotation send in Update.
    /// </summary>
    float waitSendTime = 0.001f;
    private bool _isSelfCanPointDown = true;  //自己能否按下射击
    /// <summary>
    /// 允许玩家射击的最大时间
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForeFireMaxTime()
    {
        // Runs for the self player's turn. If SelfFire does not stop it within waitforFireMaxTime,
        // the turn counts as a zero-score timeout.
        Debug.Log("WaitFore Fire Max Time");
        StartInvokingTime();

        yield return new WaitForSeconds(waitforFireMaxTime);

        // The -1 is set before AddHittedRingNumber so the stored battle distance matches the
        // invalid value shown.
        if (CurrentGameState == GameState.BattleRound)
        {
            selfToTargetMiddleCircleDistance = -1;
        }

        // isMiss is false, so no miss tip appears, and isOverTime marks the zero as a timeout.
        AddHittedRingNumber(0, false, true);

        _dragCode.SetCannotDrag();//自己不可以拖动
        _isSelfCanPrepare = false;
        _isCanFire = false;
        SplineMoveResume();
        _nowPlayPlayer.playerState = PlayerState.Prepare;   //玩家状态

        _nowPlayPlayer.gunFireInstance.ResetPlayer();

        yield return new WaitForSeconds(0.1f);

        // With isRoundComplete true, network mode hands the turn over, and single mode redraws the
        // wind and re-enables pressing.
        ResetPlayer(true);

        // Only a human opponent needs to be told; an AI turn is driven locally by PlayerChange.
        if (_gameMode == GameMode.NetWorkFight && PhotonRaceManager.instance != null && networkPlayer != null && !networkPlayer.isAI)//网络模式就给端发一个信号
        {
            PhotonRaceManager.instance.SendNotFired();
        }

        // Also stops any press still loading, so a half-finished preparation cannot arm the gun
        // after the timeout.
        StopCoroutine("PrepareShooting");
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("On_Player_time_out_tips", false);

        // The event is raised three seconds after the timeout.
        yield return new WaitForSeconds(3f);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("On_PlayerFiredOrCanStartNextFire", false);
    }

    float _timeReducingMiddleValue;
    /// <summary>
    /// Each call subtracts 0.01 from the remaining time, and calls repeat every 0.01 s, so the
    /// remaining value follows elapsed seconds. With a limit of 10, after 100 calls 9 remains and
    /// the fill is 0.9. Below 3 remaining on the self player's turn, the warning event fires on
    /// every call.
    /// </summary>
    void InvokeReducingFillAmount()//调用的数是 射击时间/100;
    {
        float value = 1;
        _timeReducingMiddleValue -= 0.01f;
        value = _timeReducingMiddleValue / waitforFireMaxTime;
        if (GamingPlane.Instance != null)
        {
            GamingPlane.Instance.UpdateTimeReducingDownFillAmount(value);
        }
        if (_timeReducingMiddleValue < 3 && _nowPlayPlayer != null && _nowPlayPlayer == selfPlayer)//快结束的时候提示
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("On_Player_time_out_tips", true);
        }
    }

    void StartInvokingTime()
    {
        // Remaining time restarts from the full limit, and the bar is shown full before the first
        // tick.
        _timeReducingMiddleValue = waitforFireMaxTime;
        if (GamingPlane.Instance != null)
        {
            GamingPlane.Instance.UpdateTimeReducingDownFillAmount(1f);
        }

        // Cancelling first means repeated starts replace the running invoke instead of adding a
        // second one that would drain the bar twice as fast.
        CancelInvoke("InvokeReducingFillAmount");
        InvokeRepeating("InvokeReducingFillAmount", 0.01f, 0.01f);
    }

    /// <summary>
    /// Stops the loop sound and the timer invoke and empties the bar; used when a turn ends by
    /// firing, timing out or the game ending.
    /// </summary>
    public void ReducingFillAmountValueToZero()
    {
        AudioManager.instance.StopLoopEffect();
        CancelInvoke("InvokeReducingFillAmount");
        if (GamingPlane.Instance != null)
        {
            GamingPlane.Instance.UpdateTimeReducingDownFillAmount(0);
        }
    }

    /// <summary>
    /// 玩家成功的射中一个可以射击的物体
    /// </summary>
    /// <param name="isShootted">Is shootted.</param>
    /// <param name="hit">Hit.</param>
    public void ShoottedTarget(bool isShootted, RaycastHit hit)
    {
        // Restores normal time speed and keeps the hit for WaitForNextFire. A successful shot on
        // something with a HitTarget parent either lets the target handle itself (balloon and
        // saucer types) or leaves a bullet hole and impact particle; a miss records a zero score
        // with the miss tip.
        Time.timeScale = 1;
        _hitted = hit;
        if (isShootted)
        {
            var isCircleTarget = false;
            if (hit.transform.GetComponentInParent<HitTarget>())
            {
                HitTarget hitTarget = (hit.transform.GetComponentInParent<HitTarget>());
                _hitTargetModelType = hitTarget._hitModelType;

                PlayHitTargetSoundType(_hitTargetModelType);

                // These types react to the hit through their own DealHitted, so no hole decal is
                // placed on them.
                if (hitTarget._hitModelType == HitTagetModelType.Ballon ||
                    hitTarget._hitModelType == HitTagetModelType.Saucer ||
                    hitTarget._hitModelType == HitTagetModelType.Saucer_Circle)
                {

                    hitTarget.DealHitted();
                }
                else
                {
                    // The decal is placed at the world hit point and then parented, which keeps
                    // that position; its local depth is then overwritten so it sits at a fixed
                    // offset on the hit surface, 0.0002 on circle targets and 0.00185 on others.
                    GameObject bulletHole = Instantiate(GetHittedHoleObj(_hitTargetModelType));
                    bulletHole.transform.transform.position = _hitted.point;
                    bulletHole.transform.parent = hit.transform;
                    // The local scale is 0.000065 for the iron type and 0.000045 for the other,
                    // giving a larger hole on iron.
                    bulletHole.transform.localScale = _hittedType == TargetHittedType.Iron ? Vector3.one * 65 * 0.000001f : Vector3.one * 45 * 0.000001f;
                    bulletHole.gameObject.SetActive(true);
                    hit.transform.GetComponentInParent<HitTarget>().HitPoint = hit.point;
                    isCircleTarget = hit.transform.GetComponentInParent<HitTarget>().isCircleTarget;
                    bulletHole.transform.localEulerAngles = new Vector3(90f, 0, 0);
                    bulletHole.transform.localPosition = new Vector3(bulletHole.transform.localPosition.x,
                        bulletHole.transform.localPosition.y, isCircleTarget ? 0.0002f : 0.00185f);

                    if (_nowPlayPlayer != null && _nowPlayPlayer.gunFireInstance._bulletHitParticlePrefab != null)
                    {
                        GameObject hittedbulletparticle = Instantiate(_nowPlayPlayer.gunFireInstance._bulletHitParticlePrefab);
                        hittedbulletparticle.transform.parent = hit.transform;
                        hittedbulletparticle.transform.position = _hitted.point;
                        hittedbulletparticle.gameObject.SetActive(true);
                        // The particle is parented to the hit object and removed after four
                        // seconds.
                        Destroy(hittedbulletparticle, 4f);
                        hittedbulletparticle.transform.localPosition = new Vector3(hittedbulletparticle.transform.localPosition.x,
                            hittedbulletparticle.transform.localPosition.y, isCircleTarget ? 0.0012f : 0.00294f);
                    }
                    if (_nowPlayPlayer != null && _nowPlayPlayer == selfPlayer)
                    {
                        GameUtility.GetInstance().AppVibrateAction();//震动反馈
                    }
                }

                if (_gameMode == GameMode.Single)
                {
                    // The distance index advances only for levels that list several distances, so
                    // single-distance levels keep index 0.
                    if (FireGameManager.GetInstance()._localGameLevelInfo.targetDistance.Count > 1)
                    {
                        _localDistanceIndex++;
                    }

                    //射中红圆和红人就晃动
                    if (hitTarget._hitModelType == HitTagetModelType.Circle ||
                        hitTarget._hitModelType == HitTagetModelType.Human)
                    {
                        selfPlayer.gunFireInstance.CameraShake();//镜头晃动 常规模式修改版本

                        GameUtility.GetInstance().AppVibrateAction();//震动反馈
                    }
                }
            }


        }
        else
        {
            // A shot that missed every target counts as zero with the miss tip.
            AddHittedRingNumber(0, true);
        }

        //对战PVP模式  BattleRound 决胜局中 距离较近者获胜 -1为击中无效
        if (_gameMode == GameMode.NetWorkFight && CurrentGameState == GameState.BattleRound)
        {
            // In a battle round the distance to the middle marker is scaled by 21; a hit 0.5 units
            // from the marker records 10.5. When isShootted is false the hit point is still
            // measured, but the result is replaced with -1.
            if (_nowPlayPlayer == selfPlayer)
            {
                if (HitTarget.instance != null)
                {
                    //击中点与靶心的距离
                    selfToTargetMiddleCircleDistance = Vector3.Distance(HitTarget.instance.BattleMiddlePosition.transform.position, hit.point);
                    //放大系数; a shot off the target is invalid (-1), as a timed-out one is
                    selfToTargetMiddleCircleDistance = isShootted ? selfToTargetMiddleCircleDistance * 21f : -1;
                    //更新决胜局距离
                    GamingPlane.Instance.UpdateDistance(selfToTargetMiddleCircleDistance);
                }

            }
            else
            {
                if (HitTarget.instance != null)
                {
                    networkToTargetMiddleCircleDistance = Vector3.Distance(HitTarget.instance.BattleMiddlePosition.transform.position, hit.point);
                    networkToTargetMiddleCircleDistance = isShootted ? networkToTargetMiddleCircleDistance * 21f : -1;
                    //更新决胜局距离
                    GamingPlane.Instance.UpdateDistance(networkToTargetMiddleCircleDistance);
                }
            }
        }
    }

    /// <summary>
    /// 增加得分环数 已经提交结果到了GamingPlan里
    /// </summary>
    public void AddHittedRingNumber(int hittedNum, bool isMiss = true, bool isOverTime = false)
    {
        // Single mode ends the game once the total reaches the level's requirement; with a
        // requirement of 30, a total of 28 plus 3 gives 31 and sets End before the score UI
        // updates.
        TotalHittedRingNumber += hittedNum;
        if (_gameMode == GameMode.Single && FireGameManager.GetInstance().nowLevelNeedRingNumber <= TotalHittedRingNumber)
        {
            CurrentGameState = GameState.End;
        }

        // A zero result either shows -1 as the battle-round distance or a 0 score flagged as a
        // timeout; a non-zero result is credited to whichever player is current.
        if (hittedNum == 0 && GamingPlane.Instance != null)
        {
            if (isMiss)
            {
                GamingPlane.Instance.DoMissTips();
            }
            //如果是决胜局 然后射击无效 显示0;
            if (_currentGameState == GameState.BattleRound)
            {
                GamingPlane.Instance.UpdateDistance(-1);
            }
            else
            {
                GamingPlane.Instance.UpdateScore(0, _nowPlayPlayer == selfPlayer ? true : false, isOverTime);
            }

        }
        else
        {
            GamingPlane.Instance.UpdateScore(hittedNum, _nowPlayPlayer == selfPlayer ? true : false);
        }
    }

    /// <summary>
    /// 改变游戏状态
    /// </summary>
    private void ChangeGameState(GameState gs)
    {

        // Only End has an effect: the timer stops, On_Game_End fires, and after two seconds the
        // music stops and the settlement screen opens.
        switch (gs)
        {
            case GameState.UnKnown:
                break;
            case GameState.Start:
                break;
            case GameState.Gaming:
                break;
            case GameState.End:
                //游戏结算
                ReducingFillAmountValueToZero();
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Game_End");

                GameUtility.GetInstance().DelayTime(2f, () =>
                {
                    AudioManager.instance.StopPlayGamingMusic();
                    switch (_gameMode)
                    {
                        case GameMode.Single:
                            UIGameController.GetInstance().Push(UIType.Settlement);

                            LocalSettlementInfo localsInfo = new LocalSettlementInfo();
                            // A single game is a win when the total meets the bronze threshold;
                            // with a threshold of 20, exactly 20 wins and advances the saved level
                            // index.
                            localsInfo.isWin = FireGameManager.GetInstance().nowLevelBronzeMedalNeedRingNum <= TotalHittedRingNumber;
                            localsInfo.getScore = _totalHittedRingNumber;
                            localsInfo.localGameLevelInfo = FireGameManager.GetInstance()._localGameLevelInfo;
                            Settlement.Instance.Init(localsInfo);

                            if (localsInfo.isWin)
                            { //赢了自增关卡进度
                                GamePlayData.Instance.AddLocalLevelIndex();
                            }
                            break;
                        case GameMode.NetWorkFight:
                            UIGameController.GetInstance().Push(UIType.Settlement);
                            // Network results come from GamePlayData, and the forfeit flag tells
                            // the settlement screen whether the opponent left.
                            bool isWin = GamePlayData.Instance.GetIsSelfWin();

                            Settlement.Instance.Init(isWin, _isNetworkPlayerLeavedGame);
                            break;
                    }
                });
                break;
            default://未知
                break;
        }
    }
    #endregion

    #region 帧效果

    /// <summary>
    /// 开始发射
    /// </summary>
    public void PlayerFire(Vector3 hitPoint, Vector3 firePosition)
    {
        // Called when a shot is released: stores the hit point, ends any loading, pauses the
        // spline movement and, for the self player in network mode, sends the shot to the
        // opponent.
        _hitPoint = hitPoint;
        _isCanFire = false;
        _dragCode.SetCannotDrag();//不能拖动
        StopCoroutine("PrepareShooting");
        SplineMovePause(1000f);
        _nowPlayPlayer.playerState = PlayerState.Prepare;       //玩家状态

        if (_gameMode == GameMode.NetWorkFight && _nowPlayPlayer == selfPlayer && PhotonRaceManager.instance != null)//发送是否被射击
        {
            PhotonRaceManager.instance.SendIsFired(true, _hitPoint);
        }

        if (_gameMode == GameMode.NetWorkFight)
        {
            // In network mode the self player cannot prepare again until PlayerChange hands the
            // turn back.
            _isSelfCanPrepare = false;
        }

    }

    ///射击回调
    public IEnumerator WaitForNextFire(float waitTime)
    {
        // After the shot's wait, clears the target's effects. In single mode it also resets the
        // landmark scale, moves the target back, applies the next listed distance and clears the
        // balloon hit count, then resets the player with isRoundComplete true.
        yield return new WaitForSeconds(waitTime);

        if (_hitted.transform.GetComponentInParent<HitTarget>())
        {
            _hitted.transform.GetComponentInParent<HitTarget>().ClearBlingThing();//目标上的闪电清除
        }

        if (_gameMode == GameMode.Single)
        {
            LandMarks.instace.UpdateScale(false);

            targetModelRootTransform.transform.position = oldTargetModelPosition;

            if (_hitted.transform.GetComponentInParent<HitTarget>())
            {
                //单机模式射靶设置 下一个距离
                if (_localDistanceIndex < FireGameManager.GetInstance()._localGameLevelInfo.targetDistance.Count)
                {
                    // The next distance is applied only while the index is inside the list; with
                    // three distances, index 3 keeps the current one.
                    _hitted.transform.GetComponentInParent<HitTarget>().SetDistance(FireGameManager.GetInstance()._localGameLevelInfo.targetDistance[_localDistanceIndex]);
                }
                if (_hitted.transform.GetComponentInParent<BalloonTarget>() != null)
                {
                    _hitted.transform.GetComponentInParent<BalloonTarget>().BallonHittedNum = 0;
                }
            }
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("On_PlayerFiredOrCanStartNextFire", false);
        }

        SplineMoveResume();
        // In network mode this default call hands the turn over through ChangeRoundPlayer.
        ResetPlayer();
    }

    /// <summary>
    /// 可以进行第二次射击
    /// </summary>
    public void CanNextFire()
    {
        // Single mode always uses the self player; network mode uses whoever is current, which can
        // be the opponent.
        if (_gameMode == GameMode.Single)
        {
            selfPlayer.gunFireInstance.PlayerFireThirdStep();
        }
        else if (_gameMode == GameMode.NetWorkFight)
        {
            _nowPlayPlayer.gunFireInstance.PlayerFireThirdStep();
        }
    }
    #endregion

    #region 辅助函数

    /// <summary>
    ///暂停玩家沿着运动器运动
    /// <summary>
    private void SplineMovePause(float pauseTime = 1000f)
    {
        if (_splineMove != null)
        {
            _splineMove.Pause(pauseTime);
        }
    }

    /// <summary>
    /// 继续玩家沿着运动器运动 
    /// </summary>
    private void SplineMoveResume()
    {
        if (_splineMove != null)
        {
            _splineMove.Resume();
        }
    }

    /// <summary>
    /// 更新风力风向
    /// <summary>
    public void UpdateWindPower(bool isUserNoWindProp = false)
    {
        // Wind is redrawn while the game is running, and also on an opponent turn in network mode
        // even after End.
        if (CurrentGameState != GameState.End || (_gameMode == GameMode.NetWorkFight && _nowPlayPlayer == networkPlayer))
        {
            Vector3 windPower = Vector3.zero;

            switch (_gameMode)
            {
                case GameMode.Single:
                    // Only single mode honours the no-wind prop for the gun; network mode draws
                    // its own wind and applies it to the current player.
                    windPower = isUserNoWindProp ? Vector3.zero : FireGameManager.GetInstance().GetPowerOfWind();
                    selfPlayer.gunFireInstance.WindPower = windPower;
                    break;
                case GameMode.NetWorkFight:
                    windPower = FireGameManager.GetInstance().GetPowerOfWind(GameMode.NetWorkFight);
                    _nowPlayPlayer.gunFireInstance.WindPower = windPower;
                    break;
            }

            // The prop flag zeroes the UI value and the angle even in network mode, where the gun
            // still gets the drawn wind.
            windPower2UI = isUserNoWindProp ? 0 : windPower2UI;

            // The y component is passed first, matching GetArrowAngle's parameter order.
            windPowerAngle = Instance.GetArrowAngle(windPower.y, windPower.x);
            windPowerAngle = isUserNoWindProp ? 0 : windPowerAngle;


            //风速，  风向    单位是米/秒  要界面上展示
            GamingPlane.Instance.WindPowerUpdate(!isUserNoWindProp);
        }
    }

    /// <summary>
    /// 1：点击射击击键蹲下去
    /// </summary>
    /// <param name="isDown">是否按下了</param>
    public void PlayerStateChange(bool isDown)
    {
        //等于对方在射击及准备过程中只能松开 和 按下 相当于松开 会让玩家结束准备过程 按下无效
        if (_gameMode == GameMode.NetWorkFight && _nowPlayPlayer != selfPlayer && !_isSelfCanPrepare)
        {
            return;
        }

        //判断是否已经按下
        if (!_isSelfCanPointDown)
        {
            return;
        }

        if (isDown)//按下
        {
            // Stopping before starting means a repeated press restarts loading instead of running
            // two PrepareShooting coroutines.
            StopCoroutine("PrepareShooting");
            StartCoroutine("PrepareShooting");

            selfPlayer.playerState = PlayerState.Loading;
            GamingPlane.Instance.ShowGamingRacePropItem(false);

            if (_gameMode == GameMode.NetWorkFight)
            {
                // Tells the opponent's client to start its copy of the loading animation through
                // NetworkPlayerPointUpDown.
                SendIsSelfPointDown(true);
            }
        }
        else//松开
        {
            Debug.Log("PointUp");
            StopCoroutine("PrepareShooting");

            // Releasing re-enables aiming on the self player's turn or in single mode.
            if (_nowPlayPlayer == selfPlayer || _gameMode == GameMode.Single)
            {
                _dragCode.SetCanDrag();
            }

            if (_isCanFire)
            {//松开射击
                SelfFire();
            }
            else
            {
                // A release before the gun is armed cancels the preparation without completing the
                // round, so no turn changes and no new wind is drawn.
                ResetPlayer(false);
                if (_gameMode == GameMode.NetWorkFight)
                {
                    SendIsSelfPointDown(false);
                }
            }
        }
    }


    /// <summary>
    /// Only shows the wrong-action tip for the same two blocked cases as PlayerStateChange; an
    /// allowed press does nothing here.
    /// </summary>
    public void PointDownAction(Vector2 pressPoint)
    {
        //等于对方在射击及准备过程中只能松开 和按下 相当于松开 会让玩家结束准备过程 按下无效
        if (_gameMode == GameMode.NetWorkFight && _nowPlayPlayer != selfPlayer && !_isSelfCanPrepare)
        {
            if (GamingPlane.Instance != null)
            {
                GamingPlane.Instance.ShowWrongActionTips(pressPoint);
            }
            return;
        }

        //判断是否已经按下
        if (!_isSelfCanPointDown)
        {
            if (GamingPlane.Instance != null)
            {
                GamingPlane.Instance.ShowWrongActionTips(pressPoint);
            }
            return;
        }
    }

    /// <summary>
    /// The timeout coroutine and timer bar stop first, so a late timeout cannot also record a zero.
    /// Firing and pressing stay locked until ChangePlayerState or a completed single-mode
    /// ResetPlayer reopens them.
    /// </summary>
    private void SelfFire()
    {
        StopCoroutine("WaitForeFireMaxTime");
        ReducingFillAmountValueToZero();

        _isCanFire = false;
        _isSelfCanPointDown = false;
        selfPlayer.gunFireInstance.Fire();
        selfPlayer.FireLoadingCircleState(false, 0f);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("On_Player_time_out_tips", false);
        _dragCode.SetCannotDrag();//不能拖动
    }
    /// <summary>
    /// Sends nothing when no PhotonRaceManager exists.
    /// </summary>
    private void SendIsSelfPointDown(bool isDown)
    {
        if (PhotonRaceManager.instance != null)
        {
            PhotonRaceManager.instance.SendIsPointDown(isDown);
        }

    }

    /// <summary>
    /// Mirrors the opponent's press on this client. Remote rotation is allowed only when the
    /// opponent is the current player, and a release resets the opponent's aim and gun.
    /// </summary>
    public void NetworkPlayerPointUpDown(bool isDown)
    {
        if (isDown)//按下
        {
            networkPlayer.playerState = PlayerState.Loading;
            //镜头能否上下动
            networkPlayer.isCanStartNetworkplayerRotate = _nowPlayPlayer == networkPlayer;
            StartCoroutine("NetWorkCameraAnimation");//中间协程延时拉近远程
        }
        else//松开
        {
            StopCoroutine("NetWorkCameraAnimation");
            networkPlayer.playerState = PlayerState.Prepare;    //玩家状态
            //镜头能否上下动
            networkPlayer.isCanStartNetworkplayerRotate = _nowPlayPlayer == networkPlayer;

            networkPlayer.ClearNetworkPlayerRotation();//能够复位网络玩家炮口方向

            networkPlayer.gunFireInstance.ResetPlayer();
        }
    }
    /// <summary>
    /// 中途视角拉近
    /// </summary>
    /// <returns></returns>
    IEnumerator NetWorkCameraAnimation()
    {
        // Zooms halfway through the opponent's loading animation, matching when PrepareShooting
        // zooms for the self player; 45 is the same base value PrepareShooting uses before its
        // scope adjustment.
        yield return new WaitForSeconds(networkPlayer.GetLoadingAnimationCostTime() / 2);
        networkPlayer.gunFireInstance.PlayerPrepareForShooting(45f);
    }
    /// <summary>
    /// Ignored unless it is the opponent's turn; remote rotation is locked before the shot plays
    /// and the aim is cleared afterwards.
    /// </summary>
    public void NetworkPlayerFired(bool isFired, Vector3 hitPoint)
    {
        if (isFired && _nowPlayPlayer == networkPlayer)
        {
            networkPlayer.isCanStartNetworkplayerRotate = false;//不能上下移动

            _nowPlayPlayer.gunFireInstance.NetworkPlayerFire(hitPoint);

            _nowPlayPlayer.ClearNetworkPlayerRotation();//能够复位网络玩家炮口方向
        }
    }
    #endregion

    #region 协程函数
    /// <summary>
    /// Runs while the self player holds the press: half the loading time, then the zoom and loading
    /// sound, then the other half, after which the gun is armed. In single mode, if the player
    /// holds past another waitforFireMaxTime without firing, the shot is fired automatically.
    /// </summary>
    private IEnumerator PrepareShooting()
    {
        _isFired = false;   //本局已经射击了
        float time = selfPlayer.GetLoadingAnimationCostTime();

        Debug.Log("startShootingWaiting " + time);

        yield return new WaitForSeconds(time * 1 / 2);
        selfPlayer.gunFireInstance._sceneCamera.GetComponent<Jun_TweenRuntime>().enabled = true;

        float targetCameraFOV = 45;
        if (selfPlayer != null)
        {
            // The first entry of the scope's attribute list must exist; each point lowers the
            // field of view by 0.3, so 20 points give 45 - 6 = 39.
            var addAttrNum = selfPlayer.currentScopeInfo._addAttributeNumList[0];
            targetCameraFOV -= addAttrNum * 0.3f;
        }
        selfPlayer.gunFireInstance.PlayerPrepareForShooting(targetCameraFOV);
        AudioManager.instance.PlayEffect(SoundType.Sound_LoadWeapon);

        yield return new WaitForSeconds(time / 2);
        Debug.Log("可以射击了");
        _isCanFire = true;
        // The loading circle starts from the time still left on the turn timer.
        selfPlayer.FireLoadingCircleState(true, _timeReducingMiddleValue);

        yield return new WaitForSeconds(waitforFireMaxTime);

        if (!_isFired && GamePlayData.Instance.GetGameMode() != GameMode.NetWorkFight)
        {
            StopCoroutine("WaitForeFireMaxTime");
            ReducingFillAmountValueToZero();
            selfPlayer.gunFireInstance.Fire();//自动射击
            selfPlayer.gameObject.GetComponent<CameraAnimation>().ResumeSceneCameraFov();
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("On_Player_time_out_tips", false);
            _dragCode.SetCannotDrag();//不能拖动
        }
    }
    #endregion

    #region 各项功能

    /// <summary>
    /// Drives an AI turn locally. After a random 3 to 7 seconds the AI starts loading and aims at a
    /// point from the scene's HumanHitTarget, which must exist; it zooms halfway through its
    /// loading animation, starts rotating 0.2 s after the animation ends, and fires 6 to 8 seconds
    /// after loading began, so 9 to 15 seconds after this call.
    /// </summary>
    public void AIPreparePlayer()
    {
        if (isMiddleLeaveTheGame)
        {
            return;
        }
        // The turn timer starts at once, so the bar drains while the AI waits.
        StartInvokingTime();
        float waitTime = UnityEngine.Random.Range(3f, 7f);
        GameUtility.GetInstance().DelayTime(waitTime, () =>
        {
            networkPlayer.playerState = PlayerState.Loading;
            networkPlayer.gunFireInstance._sceneCamera.GetComponent<Jun_TweenRuntime>().enabled = true;

            Vector3 target = GameObject.FindObjectOfType<HumanHitTarget>().GetAIFireTarget();

            GameUtility.GetInstance().DelayTime(networkPlayer.GetLoadingAnimationCostTime() / 2, () =>
            {
                AudioManager.instance.PlayEffect(SoundType.Sound_LoadWeapon);
                networkPlayer.gunFireInstance.PlayerPrepareForShooting(45f);
            });

            GameUtility.GetInstance().DelayTime(networkPlayer.GetLoadingAnimationCostTime() + 0.2f, () =>
            {
                networkPlayer.SetIsStartRotate(true, target);
            });
            waitTime = UnityEngine.Random.Range(6f, 8f);
            GameUtility.GetInstance().DelayTime(waitTime, () =>
            {
                networkPlayer.SetIsCanStartFire(true, target);
            });
        });

    }
    /// <summary>
    /// Shows the opponent's face on this screen; the false flag marks the opponent's side.
    /// </summary>
    public void NetworkPlayerFaceShow(FaceShowType faceShowType)
    {
        if (networkPlayer != null)
        {
            GamingPlane.Instance.UpdateFaceShow(faceShowType, false);
        }
    }

    /// <summary>
    /// Network only: shows the face for the self player and sends it to the opponent.
    /// </summary>
    public void SelfFaceShow(FaceShowType faceShowType)
    {
        if (_gameMode == GameMode.NetWorkFight)
        {
            GamingPlane.Instance.UpdateFaceShow(faceShowType, true);
            if (PhotonRaceManager.instance != null)
            {
                PhotonRaceManager.instance.SendFaseShow(faceShowType);
            }
        }
    }
    /// <summary>
    /// 玩家复位
    /// </summary>
    public void ResetPlayer(bool isRoundComplete = true)//isRoundComplete 本轮是否结束
    {
        // Clears the single-mode prop flags and puts the player back in the prepare pose. With
        // isRoundComplete, single mode redraws the wind and unlocks pressing, while network mode
        // hands the turn over. Both modes restore normal time and clear _isFired.
        switch (_gameMode)
        {
            case GameMode.Single:
                FireGameManager.GetInstance().isUsedNoWindProp = false;
                FireGameManager.GetInstance().isUsedBigProp = false;

                selfPlayer.playerState = PlayerState.Prepare;   //玩家状态
                selfPlayer.gunFireInstance.ResetPlayer();
                _dragCode.SetCanDrag();
                GamingPlane.Instance.ShowGamingRacePropItem(true);
                // An incomplete reset after a cancelled press leaves the wind and the pointer lock
                // as they were.
                if (_currentGameState != GameState.End && isRoundComplete)
                {
                    UpdateWindPower();
                    _isSelfCanPointDown = true;//自己还可以射击否则松开后进行ChangeRoundPlayer();会更新风向;
                }

                break;
            case GameMode.NetWorkFight:
                _nowPlayPlayer.playerState = PlayerState.Prepare;   //玩家状态
                _nowPlayPlayer.gunFireInstance.ResetPlayer();

                if (isRoundComplete)
                {
                    ChangeRoundPlayer();
                }

                GamingPlane.Instance.ShowGamingRacePropItem(true);
                break;
        }

        Time.timeScale = 1;
        _isFired = false;
    }

    /// <summary>
    /// 通过旋转获得风速的方向角度
    /// </summary>
    /// <param name="y"></param>
    /// <param name="x"></param>
    /// <returns></returns>
    public float GetArrowAngle(float y, float x)
    {
        // Returns degrees from the wind's y and x components, and 0 for a zero vector.
        float angle = 0;
        if (y == 0 && x == 0)
            return angle;

        Debug.Log(" y " + y + "x " + x + "  z " + Mathf.Sqrt(x * x + y * y) + " " + (y / Mathf.Sqrt(x * x + y * y)));
        // The acos of |y| divided by the vector's length gives 0 to 90 degrees, and 57.29578
        // converts radians to degrees (the value of Mathf.Rad2Deg).
        angle = Mathf.Acos(Mathf.Abs(y / Mathf.Sqrt(x * x + y * y))) * 57.29578f;
        Debug.Log("angle     " + angle);
        // Quadrants map as follows: (y=1, x=1) gives 45, (y=-1, x=1) gives -45, (y=-1, x=-1) gives
        // -(45+90) = -135, and (y=1, x=-1) gives -(45+180) = -225. On the axes, x = 0 gives 0 or
        // 180 and y = 0 gives -90 for positive x or 90 for negative x.
        if (y > 0 && x > 0)
        {
            angle = Mathf.Abs(angle);
        }
        else if (y < 0 && x > 0)
        {
            angle = -Mathf.Abs(angle);
        }
        else if (y < 0 && x < 0)
        {
            angle = -(Mathf.Abs(angle) + 90);
        }
        else if (y > 0 && x < 0)
        {
            angle = -(Mathf.Abs(angle) + 180);
        }
        else if (x == 0 || y == 0)
        {
            if (x == 0)
                angle = y >= 0 ? 0 : 180;
            else
                angle = x >= 0 ? -90 : 90;
        }

        return angle;
    }
    /// <summary>
    /// Filled from ResourceManager on first use, or whenever the list is empty, using the
    /// _hittedType fixed in Start.
    /// </summary>
    private List<GameObject> _bulletHoleList = new List<GameObject>();
    private GameObject GetHittedHoleObj(HitTagetModelType type)
    {
            if(_bulletHoleList.Count<1)
            {
               _bulletHoleList= ResourceManager.GetInstance().GetBulletHoleList(_hittedType);
            }
            // The integer Random.Range excludes its upper bound, so the index always falls inside
            // the list.
            return _bulletHoleList[UnityEngine.Random.Range(0, _bulletHoleList.Count)];
        
    }

    private void PlayHitTargetSoundType(HitTagetModelType type)
    {
        // Circle, Human and Ballon_FollowDown share the ring sounds, chosen by the match's
        // material; a balloon has its own sound, and every other type, saucers included, gets the
        // plate sound.
        switch (type)
        {
            case HitTagetModelType.Circle:
            case HitTagetModelType.Human:
            case HitTagetModelType.Ballon_FollowDown:
                // A roll from 1 to 99 picks the first sound for 51 to 99 (49 values) and the
                // second for 1 to 50 (50 values), close to an even split.
                var rand = UnityEngine.Random.Range(1, 100);
                switch (_hittedType)
                {
                    case TargetHittedType.Iron:
                        AudioManager.instance.PlayEffect(rand > 50 ? SoundType.Sound_HitRing_AGround1 : SoundType.Sound_HitRing_AGround3);
                        break;
                    case TargetHittedType.Wood:
                        AudioManager.instance.PlayEffect(rand > 50 ? SoundType.Sound_HitRing_BGround1 : SoundType.Sound_HitRing_BGround3);
                        break;
                    default:
                        AudioManager.instance.PlayEffect(rand > 50 ? SoundType.Sound_HitRing_AGround1 : SoundType.Sound_HitRing_AGround3);
                        break;
                }
                break;
            case HitTagetModelType.Ballon:
                AudioManager.instance.PlayEffect(SoundType.Sound_Hit_Ballon);
                break;
            default:
                AudioManager.instance.PlayEffect(SoundType.Sound_Hit_Plate);
                break;
        }

    }
    #endregion
}
