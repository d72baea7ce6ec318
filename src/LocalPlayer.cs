/*
 * Drives one shooter's rifle rig: it builds the weapon, scope and bullet from selection events or
 * stored equipment, maps a state property to weapon animations, runs a fire countdown ring, turns
 * AI shooters towards a target and replays rotations received for a network opponent. The root
 * transform carries yaw and its first child carries pitch, and every rotation path writes those
 * two separately. The scope is parented under a point inside the weapon model, so the weapon must
 * exist before a scope is built; OnScopeChanged builds it first if needed. The animator comes from
 * the weapon model, so any state change that plays an animation needs a weapon built first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;

public class LocalPlayer : MonoBehaviour
{
    public bool isNetworkPlayer;//是否是网络玩家
    public bool isAI;
    public bool isStartRotate;//开始旋转
    #region========发射进度条========
    /// <summary>
    /// Taken from the current weapon model in OnWeaponChanged; PlayAnimation and
    /// GetLoadingAnimationCostTime read it.
    /// </summary>
    private Animator _localPlayerAnimator;
    public Image _fireLoading;
    public Image _fireStar;
    private bool _isStartTiming;
    /// <summary>
    /// Seconds left on the fire ring; TimeReduce lowers it and the fill is this over
    /// _totalWaitTime.
    /// </summary>
    private float _countDownTime;
    private bool _isRedCircle;
    [SerializeField]
    private PlayerState _playerState = PlayerState.Prepare;
    /// <summary>
    /// Rest angles of the root and of child 0, captured in Awake and restored when entering
    /// Prepare.
    /// </summary>
    private Vector3 _localPlayerEurlerAngles = Vector3.zero;
    private Vector3 _seconLlocalPlayerEurlerAngles = Vector3.zero;
    public PlayerState playerState
    {//管理玩家的状态
        get
        {
            return _playerState;
        }
        set
        {
            // Only a real change replays animations, so setting the same state twice does nothing.
            if (_playerState != value)
            {
                _playerState = value;
                PlayerStateToAnimation();
            }
        }
    }

    #endregion

    #region=======武器=====
    [HideInInspector]
    public PackageItemInfo currentWeaponInfo;
    [HideInInspector]
    public PackageItemInfo currentScopeInfo;
    [HideInInspector]
    public PackageItemInfo currentBulletInfo;
    private GameObject _currentWeapon;
    private GameObject _currentScope;
    private GameObject _currentBullet;
    private Transform _currentWeaponParent;
    private Transform _currentScopeParent;
    private Transform _currentFireTrans;
    /// <summary>
    /// Ids of the parts currently built; CheckIsChangedPackageItem compares them with the wanted
    /// ids to skip rebuilding.
    /// </summary>
    private int weaponId = 1;
    private int scopeId = 1;
    private int bulletId = 1;
    #endregion

    #region--管理子弹

    public GunFireControl gunFireInstance;

    #endregion

    #region==========玩家同步========
    /// <summary>
    /// Full length of the fire countdown in seconds; Start replaces this default according to game
    /// mode.
    /// </summary>
    float _totalWaitTime = 5;
    private bool _isNeedTarget;
    private RotationStruct targetRotationStruct = new RotationStruct();
    /// <summary>
    /// Buffer of received rotations, oldest first; smoothing starts only once three are waiting.
    /// </summary>
    private Queue<RotationStruct> _timeToNetworkPlayerRotation = new Queue<RotationStruct>();
    private bool _isCanSmoothRotate;
    private float _x_RotationNum;
    private float _y_RotationNum;
    private float _rotationVelocity;
    private float _nextCheckTime;
    float smooth = 1.5f;
    Tweener parentRotate;
    Tweener childRotate;

    public Queue<float> _xRotationQueue = new Queue<float>();
    public Queue<float> _yRotationQueue = new Queue<float>();
    [HideInInspector]
    public float networkPlayerRotateTargetX;
    [HideInInspector]
    public float networkPlayerRotateTargetY;
    [HideInInspector]
    public bool isCanStartNetworkplayerRotate;
    #endregion

    #region ----AI----
    public float angleSpeed = 0.05f;//AI角速度
    Vector3 aiLookTarget = Vector3.zero;//AI看向目标
    /// <summary>
    /// Scales the sway rate: yaw turns maxX * speeds degrees per second, e.g. 5 * 0.06 = 0.3.
    /// </summary>
    float speeds = 0.06f;
    float zero = 0f;
    float maxX = 3.2f;//AI微抖最大范围 x轴
    float maxY = 3.2f;//AI微见抖最大范围 y轴
    bool selfRotateAi = false; //AI自身旋转
    public bool isHeadShoot;//是否爆头AI
    private bool _isCanStartFire;//AI是否可以瞄准射击了
    /// <summary>
    /// Point to shoot at once the AI finishes turning, kept only while _isCanStartFire is set.
    /// </summary>
    private Vector3 _fireTargetPosition = Vector3.zero;

    #endregion


    #region==========MonoBehavior拓展=========

    private void Awake()
    {
        // Keeps the rig alive across scene loads, so these listeners and state persist between
        // rounds.
        DontDestroyOnLoad(gameObject);
        _currentWeaponParent = GameUtility.FindDeepChild(gameObject, "CurrentWeaponParent");
        // With the serialized value still Prepare the setter skips PlayerStateToAnimation, which
        // could not yet run because no weapon animator exists.
        playerState = PlayerState.Prepare;
        _localPlayerEurlerAngles = transform.eulerAngles;
        _seconLlocalPlayerEurlerAngles = transform.GetChild(0).localEulerAngles;
        gunFireInstance = transform.GetComponent<GunFireControl>();
    }

    private void Start()
    {
        _totalWaitTime = GamePlayData.Instance.GetGameMode() == GameMode.NetWorkFight ? GameConfig.networkWaitForFire : GameConfig.singleWaitForFire;
    }


    public void ChangeNetworkPlayerCameraRotation()
    {
        if (isNetworkPlayer)
        {
            gunFireInstance.SetNetworkPlayerGunCamera();
        }
    }

    private void InitEquipInfo()
    {
    }

    private void OnEnable()
    {
        // Added here and removed in OnDisable, so re-enabling never leaves duplicate listeners.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<int, bool>("On_Selected_Weapon_Changed", OnWeaponChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<int, bool>("On_Selected_Scope_Changed", OnScopeChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<int, bool>("On_Selected_Bullet_Changed", OnBulletChanged);
    }

    private void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<int, bool>("On_Selected_Weapon_Changed", OnWeaponChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<int, bool>("On_Selected_Scope_Changed", OnScopeChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<int, bool>("On_Selected_Bullet_Changed", OnBulletChanged);
    }

    private void Update()
    {
        if (!GameManager.Instance.isMiddleLeaveTheGame)
        {
            if (isAI && isStartRotate)
            {
                // Slerp moves a fixed fraction angleSpeed of the remaining turn each frame, so the
                // turn slows near the target and its speed depends on frame rate.
                Vector3 targetDirection = aiLookTarget - transform.position;
                Quaternion lookRotation = Quaternion.LookRotation(targetDirection);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, lookRotation, angleSpeed);
                // Within 0.1 degrees the turn counts as done: headshot AIs start swaying again,
                // and an armed shot fires once and is disarmed.
                if (Vector3.Angle(targetDirection, transform.forward) < 0.1f)
                {
                    _isNeedTarget = true;
                    isStartRotate = false;
                    if (isHeadShoot)
                    {
                        selfRotateAi = true;
                        InvokeRepeating("ChangeMoveSpeed", 1, 1);
                    }
                    if (_isCanStartFire)
                    {
                        gunFireInstance.NetworkPlayerFire(_fireTargetPosition);
                        _fireTargetPosition = Vector3.zero;
                        _isCanStartFire = false;
                    }
                }
            }
            if (isAI && selfRotateAi)
            {

                transform.Rotate(Vector3.up * (Time.deltaTime * maxX * speeds)); //摆动 上下
                transform.GetChild(0).transform.Rotate(Vector3.left * (Time.deltaTime * maxY * speeds));
            }
            // Plays back one queued pitch and one yaw per frame. Only _xRotationQueue is counted, so
            // both queues must be filled in pairs.
            if (!isAI && isNetworkPlayer && isCanStartNetworkplayerRotate && _xRotationQueue.Count > 0)
            {
                transform.localEulerAngles = new Vector3(0, _yRotationQueue.Dequeue(), 0);
                transform.GetChild(0).transform.localEulerAngles = new Vector3(_xRotationQueue.Dequeue(), 0, 0);
            }
            // Reports the current pitch and yaw to GamingPlane each frame.
            if (gameObject.activeSelf && GamingPlane.Instance != null)
            {
                GamingPlane.Instance.SetPositions(transform.GetChild(0).localEulerAngles.x);
                GamingPlane.Instance.SetPositioys(transform.localEulerAngles.y);
            }

        }
    }

    /// <summary>
    /// Stops smoothing and drops every buffered sample, so playback restarts only after three new
    /// ones arrive.
    /// </summary>
    public void ClearNetworkPlayerRotation()
    {
        _isCanSmoothRotate = false;
        _timeToNetworkPlayerRotation.Clear();
        _xRotationQueue.Clear();
        _yRotationQueue.Clear();
    }
    public void AddNetworkPlayerRotation(Vector2 rotation)
    {
        Debug.LogWarning(rotation.x + "  " + rotation.y);
        // A (0, 0) sample is dropped and never buffered.
        if (rotation.x == 0 && rotation.y == 0) return;

        RotationStruct receivedRotation;
        receivedRotation = new RotationStruct();
        receivedRotation.rotation = rotation;
        receivedRotation.recieveMessageTime = GameUtility.ConvertDateTimeInt_MillSeconds(DateTime.Now);
        if (_timeToNetworkPlayerRotation.Count > 0)
        {
            // The time is measured from the oldest buffered sample; e.g. head received at 1000 ms
            // and this one at 1250 ms gives 0.25 s. A sample arriving to an empty buffer gets 0.1
            // s.
            receivedRotation.rotateTime = (receivedRotation.recieveMessageTime - _timeToNetworkPlayerRotation.Peek().recieveMessageTime) / 1000f;
        }
        else
        {
            receivedRotation.rotateTime = 0.1f;
        }
        _timeToNetworkPlayerRotation.Enqueue(receivedRotation);
        ChcekIsCanStartSmoothRotation();
    }

    private void ChcekIsCanStartSmoothRotation()
    {
        // Needs three samples so that after taking the start one, a target remains to peek at.
        if (!_isCanSmoothRotate && _timeToNetworkPlayerRotation.Count >= 3)
        {
            RotationStruct current = _timeToNetworkPlayerRotation.Dequeue();
            _x_RotationNum = GetSelfRotateNum(true, transform.GetChild(0).transform.localEulerAngles.x);
            _y_RotationNum = GetSelfRotateNum(false, transform.localEulerAngles.y);
            _x_RotationNum = current.rotation.x;
            _y_RotationNum = current.rotation.y;

            targetRotationStruct = _timeToNetworkPlayerRotation.Peek();
            // The deadline uses the gap stored with the target sample, while the SmoothDamp time
            // below becomes 0.02 s so the angles settle quickly within that gap.
            _nextCheckTime = Time.time + targetRotationStruct.rotateTime;
            targetRotationStruct.rotateTime = 0.02f;
            Debug.LogWarning(_nextCheckTime + "        " + Time.time);
            Debug.LogError(targetRotationStruct.rotateTime + "  time " + _y_RotationNum + "  " + targetRotationStruct.rotation.y + "    " + Time.timeScale);

            _isCanSmoothRotate = true;
        }
    }

    private void NetworkPlayerRotation()
    {
        if (_isCanSmoothRotate)
        {
            // Eases both angles towards the target; once Time.time passes the deadline the next
            // segment is tried, and if fewer than three samples wait, smoothing stays off.
            _x_RotationNum = Mathf.SmoothDamp(_x_RotationNum, targetRotationStruct.rotation.x, ref _rotationVelocity, targetRotationStruct.rotateTime);
            _y_RotationNum = Mathf.SmoothDamp(_y_RotationNum, targetRotationStruct.rotation.y, ref _rotationVelocity, targetRotationStruct.rotateTime);

            transform.localEulerAngles = new Vector3(0, _y_RotationNum, 0);
            transform.GetChild(0).transform.localEulerAngles = new Vector3(_x_RotationNum, 0, 0);

            if (Time.time > _nextCheckTime)
            {
                Debug.LogWarning(Time.time);
                _isCanSmoothRotate = false;
                ChcekIsCanStartSmoothRotation();
                // Integer Random.Range(1, 10) returns 1 to 9, so the positive branch (6 to 9) wins
                // 4 times in 9; the magnitude is 1.2 to 2.
                maxX = UnityEngine.Random.Range(1, 10) > 5 ? UnityEngine.Random.Range(1.2f, 2f) : UnityEngine.Random.Range(-1.2f, -2f);
                maxY = UnityEngine.Random.Range(1, 10) > 5 ? UnityEngine.Random.Range(1.2f, 2f) : UnityEngine.Random.Range(-1.2f, -2f);
            }
        }
    }

    public void SetIsStartRotate(bool isStart, Vector3 target)
    {
        // Any previous aim is dropped first: speed reset, DelayLookAt stopped, and CancelInvoke()
        // without a name cancels every pending Invoke on this component, TimeReduce included.
        angleSpeed = 0.05f;
        StopCoroutine("DelayLookAt");
        CancelInvoke();
        if (isStart)
        {
            maxX = UnityEngine.Random.Range(1, 10) > 5 ? UnityEngine.Random.Range(3.2f, 7f) : UnityEngine.Random.Range(-3.2f, -7f);
            maxY = UnityEngine.Random.Range(1, 10) > 5 ? UnityEngine.Random.Range(3.2f, 7f) : UnityEngine.Random.Range(-3.2f, -7f);
            // Headshot AIs turn straight at the target at the faster speed; others sway in place
            // with a random rate of 3.2 to 7 in either direction.
            if (isHeadShoot)
            {
                isStartRotate = true;
                angleSpeed = 0.08f;
            }
            else
            {
                selfRotateAi = true;
            }
            InvokeRepeating("ChangeMoveSpeed", 1f, 1f);

        }
        else
        {
            isStartRotate = false;
            selfRotateAi = false;
        }
        aiLookTarget = target;
    }

    /// <summary>
    /// Called every second while aiming to re-roll sway rates, now 3.2 to 17 in either direction.
    /// </summary>
    private void ChangeMoveSpeed()
    {
        maxX = UnityEngine.Random.Range(1, 10) > 5 ? UnityEngine.Random.Range(3.2f, 17f) : UnityEngine.Random.Range(-3.2f, -17f);
        maxY = UnityEngine.Random.Range(1, 10) > 5 ? UnityEngine.Random.Range(3.2f, 17f) : UnityEngine.Random.Range(-3.2f, -17f);
    }

    /// <summary>
    /// After 3 to 5 seconds, switches from swaying to turning towards aiLookTarget.
    /// </summary>
    IEnumerator DelayLookAt()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 5f));
        isStartRotate = true;
        selfRotateAi = false;
    }
    /// <summary>
    /// The turn still heads for aiLookTarget from SetIsStartRotate; target is only where the shot
    /// goes.
    /// </summary>
    public void SetIsCanStartFire(bool isCan, Vector3 target)
    {
        _fireTargetPosition = target;
        // Headshot AIs shoot at once; otherwise the shot waits in Update until the turn completes.
        if (isCan && isHeadShoot)
        {
            _isCanStartFire = false;
            gunFireInstance.NetworkPlayerFire(_fireTargetPosition);
            _fireTargetPosition = Vector3.zero;
        }
        else
        {
            _isCanStartFire = isCan;
            //瞄准狙杀自身的时候 停止自身旋转
            isStartRotate = true;
            selfRotateAi = false;
        }
    }

    private void OnWeaponChanged(int itemId, bool isNet)
    {
        // A network player ignores local selection events and reacts only to calls marked isNet.
        if (isNetworkPlayer && !isNet) return;
        weaponId = itemId;
        PackageItemInfo selectedWeaponInfo = GamePlayData.Instance.GetPackageItemInfoByTypeAndId(PackageItemType.Weapon, itemId);
        if (selectedWeaponInfo != currentWeaponInfo)
        {
            currentWeaponInfo = selectedWeaponInfo;
            if (_currentWeapon != null)
            {

                // The scope is detached and hidden before the weapon is destroyed, since
                // destroying a parent destroys its children; it is re-attached to the new weapon
                // below.
                if (_currentScope != null)
                {
                    _currentScope.transform.parent = null;
                    _currentScope.transform.gameObject.SetActive(false);
                }
                var oldWeapon = _currentWeapon;
                _currentWeapon = null;
                Destroy(oldWeapon);
            }
            _currentWeapon = Instantiate(ResourceManager.GetInstance().GetGameWeaponItem(currentWeaponInfo.itemModelName), _currentWeaponParent);
            _currentWeapon.transform.localScale = Vector3.one;
            _currentWeapon.transform.localEulerAngles = Vector3.zero;
            _currentWeapon.gameObject.SetActive(true);

            _localPlayerAnimator = _currentWeapon.GetComponent<Animator>();

            _currentFireTrans = GameUtility.FindDeepChild(_currentWeapon, "FirePosition");
            _currentScopeParent = GameUtility.FindDeepChild(_currentWeapon, "ScropeParent");
            // The gun controller fires from the new weapon's muzzle point.
            gunFireInstance._firePositionTrans = _currentFireTrans;
            if (_currentScope != null)
            {
                _currentScope.transform.parent = _currentScopeParent;
                _currentScope.transform.gameObject.SetActive(true);
                _currentScope.transform.localPosition = Vector3.zero;
            }
        }
    }

    private void OnScopeChanged(int itemId, bool isNet)
    {
        if (isNetworkPlayer && !isNet) return;
        scopeId = itemId;
        PackageItemInfo selectedScopeInfo = GamePlayData.Instance.GetPackageItemInfoByTypeAndId(PackageItemType.SniperScope, itemId);
        if (selectedScopeInfo != currentScopeInfo)
        {
            currentScopeInfo = selectedScopeInfo;
            if (_currentScope != null)
            {
                var oldScope = _currentScope;
                _currentScope = null;
                Destroy(oldScope);
            }
            // Without a weapon there is no scope parent, so the weapon with the stored id is built
            // first; passing isNetworkPlayer as isNet lets the network guard pass.
            if (_currentScopeParent == null)
            {
                OnWeaponChanged(weaponId, isNetworkPlayer);
            }

            _currentScope = Instantiate(ResourceManager.GetInstance().GetGameScopeItem(currentScopeInfo.itemModelName), _currentScopeParent);
            _currentScope.transform.gameObject.SetActive(true);
            _currentScope.transform.localScale = Vector3.one;
            _currentScope.transform.localEulerAngles = Vector3.zero;
            _currentScope.transform.localPosition = Vector3.zero;

            // The ring image and its sibling star come from the new scope, so the countdown ring
            // can only be shown after a scope exists; the star stays hidden for the network
            // player.
            _fireLoading = GameUtility.FindDeepChild<Image>(_currentScope, "FireLoadingCircle");
            _fireStar = GameUtility.FindDeepChild<Image>(_fireLoading.transform.parent.gameObject, "Image (2)");
            _fireStar.gameObject.SetActive(!isNetworkPlayer);
            FireLoadingCircleState(false);
        }
    }

    private void UpdateScore()
    {
    }

    /// <summary>
    /// No equality check here: the bullet prefab is reset on every call.
    /// </summary>
    private void OnBulletChanged(int itemId, bool isNet)
    {
        if (isNetworkPlayer && !isNet) return;
        bulletId = itemId;
        currentBulletInfo = GamePlayData.Instance.GetPackageItemInfoByTypeAndId(PackageItemType.Bullet, itemId);
        gunFireInstance.SetBulletPrefab(itemId);
    }

    /// <summary>
    /// Every call restarts from a clean ring: full, normal sprite, no pending ticks. Offline the
    /// countdown is the full wait; in network fights it is waitTime, e.g. 3 of 5 s gives a fill of
    /// 0.6.
    /// </summary>
    public void FireLoadingCircleState(bool isShow, float waitTime = 0)
    {
        _fireLoading.gameObject.SetActive(isShow);
        _fireLoading.fillAmount = 1;
        _isStartTiming = isShow;
        _isRedCircle = false;
        _fireLoading.sprite = ResourceManager.GetInstance().GetTimingLoadingSprite(false);
        CancelInvoke("TimeReduce");
        if (_isStartTiming)
        {
            Debug.Log("_ FireLoadingCircleState  " + Time.time);
            AudioManager.instance.PlayLoopEffect(SoundType.Sound_Breath);
            _countDownTime = GamePlayData.Instance.GetGameMode() != GameMode.NetWorkFight ? _totalWaitTime : waitTime;
            _fireLoading.fillAmount = _countDownTime / _totalWaitTime;
            InvokeRepeating("TimeReduce", 0.01f, 0.01f);
        }
    }

    /// <summary>
    /// Runs every 0.01 s, and nothing here stops it at zero; it runs until FireLoadingCircleState,
    /// SetIsStartRotate or a state other than Loading cancels it.
    /// </summary>
    private void TimeReduce()
    {
        if (_isStartTiming)
        {
            _countDownTime -= 0.01f;
            _fireLoading.fillAmount = _countDownTime / _totalWaitTime;
            // At a quarter of the wait left (1.25 s of 5) the ring turns red and the heartbeat
            // starts, once per countdown thanks to _isRedCircle.
            if (_countDownTime <= _totalWaitTime * 0.25f && !_isRedCircle)
            {
                _isRedCircle = true;
                AudioManager.instance.PlayLoopEffect(SoundType.Sound_HeratBeat);
                _fireLoading.sprite = ResourceManager.GetInstance().GetTimingLoadingSprite(true);
            }
            // Under 3 s the tips event fires on every tick, and only for the local human player.
            if (_countDownTime < 3 && !isAI && !isNetworkPlayer)
            {
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("On_Player_time_out_tips", true);
            }
        }
    }

    public float GetLoadingAnimationCostTime()
    {

        // The first clip of the weapon's animator divided by 0.25, i.e. four times its length; a
        // 0.5 s clip gives 2 s.
        float costTime = _localPlayerAnimator.runtimeAnimatorController.animationClips[0].length;
        costTime /= 0.25f;
        return costTime;
    }

    private void PlayerStateToAnimation()
    {
        switch (_playerState)
        {
            case PlayerState.Unknown:
                break;
            // Entering Prepare stops all AI rotation and restores the rest angles captured in
            // Awake.
            case PlayerState.Prepare:
                selfRotateAi = false;
                isStartRotate = false;
                PlayAnimation("Idle");
                PlayAnimation("PrepareIdle");
                transform.eulerAngles = _localPlayerEurlerAngles;
                transform.GetChild(0).transform.localEulerAngles = _seconLlocalPlayerEurlerAngles;
                break;
            case PlayerState.Loading:
                PlayAnimation("Reload");
                break;
            case PlayerState.LoadComplete:
                PlayAnimation("Idle");
                break;
            case PlayerState.Shooting:
                break;
            default:
                break;
        }
        // Any state except Loading stops the countdown ticks.
        if (_playerState != PlayerState.Loading)
        {
            CancelInvoke("TimeReduce");
        }
    }

    private void PlayAnimation(string animationName)
    {
        _localPlayerAnimator.Play(animationName);
    }

    /// <summary>
    /// Rebuilds only the parts whose ids differ from the wanted ones, reading the match opponent's
    /// data for the network player and the equipped items otherwise; the weapon is checked before
    /// the scope, which needs the weapon's scope parent.
    /// </summary>
    public void CheckIsChangedPackageItem()
    {
        if (isNetworkPlayer)
        {
            if (weaponId != GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().weaponId)
            {
                OnWeaponChanged(GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().weaponId, true);
            }
            if (scopeId != GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().scopeId)
            {
                OnScopeChanged(GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().scopeId, true);
            }
            if (bulletId != GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().bulletId)
            {
                OnBulletChanged(GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().bulletId, true);
            }
        }
        else
        {
            if (weaponId != GamePlayData.Instance.CurrentEquipWeaponId)
            {
                OnWeaponChanged(GamePlayData.Instance.CurrentEquipWeaponId, false);
            }
            if (scopeId != GamePlayData.Instance.CurrentEquipScopeID)
            {
                OnScopeChanged(GamePlayData.Instance.CurrentEquipScopeID, false);
            }
            if (bulletId != GamePlayData.Instance.CurrentEquipBulletId)
            {
                OnBulletChanged(GamePlayData.Instance.CurrentEquipBulletId, false);
            }
        }
    }

    /// <summary>
    /// Turns a 0 to 360 angle into a signed one: yaw above 40 and pitch above 30 lose 360, e.g. yaw
    /// 350 becomes -10 while yaw 30 stays 30; exactly 360 is returned unchanged.
    /// </summary>
    float GetSelfRotateNum(bool isX, float angle)
    {
        if (!isX)
        {
            if (angle > 40 && angle < 360)
            {
                angle -= 360;
            }
            return angle;
        }
        else
        {
            if (angle > 30 && angle < 360)
            {
                angle -= 360;
            }
            return angle;
        }

    }
    #endregion
}
