/*
 * Runs the online matchmaking screen. On enable it fills in the local player's card and starts the
 * scrolling-head animation and the search sound. It then polls every 0.1 s until the Photon client
 * sits at the master server, and asks for a random room for the current level. A match-success
 * event supplies a human opponent; otherwise, after a random 10–14 s wait, an AI opponent is built
 * locally. Both routes end in InitNetworkPlayerInfo, which deducts the stake, lets Update count
 * the pot up, and loads the "Game" scene after chained delays. The leave button instead leaves the
 * room and polls until the client is back at the master server or disconnected.
 */
using DG.Tweening;
using Facebook.Unity;
using Photon.Pun;
using Photon.Realtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 自动匹配界面
/// </summary>
public class AutoMatch : UIBaseWindow
{
    /// <summary>
    /// Set in Awake, so it points at whichever AutoMatch woke most recently.
    /// </summary>
    public static AutoMatch instance = null;
    /// <summary>
    /// 离开房间按钮
    /// </summary>
    private Button _leaveRoomBtn;
    private Image _imgTitle;
    private Image _bgImg;
    private Image _selfHeadRawImg;
    private Text _selfPlayerName;
    private Image _selfPlayerCourntryImg;
    private Text _selfCostAssetNumTxt;
    private GameObject _selfCoinParticle;
    private Image _networkHeadRawImg;
    private Text _networkPlayerName;
    private Image _networkPlayerCourntryImg;
    private Text _networkCostAssetNumTxt;
    private GameObject _netWorkParticle;
    private DOTweenAnimation _matchPlayerAnimation;
    private DOTweenAnimation _matchTableAnimation;
    /// <summary>
    /// The gray text shows the full pot from the start; the white text at the same place counts up
    /// to it once a match is found.
    /// </summary>
    private Text _totalReardNumTxt_Gray;
    private Text _totalRewardNumTxt_White;
    private GoldCoinHeap _goldCoinHeap;
    /// <summary>
    /// 漂浮效果
    /// </summary>
    private HeadRunQuick _headRunQuick;

    /// <summary>
    /// Re-read from GamePlayData on every OnEnable, so a changed name or head shows on the next
    /// search.
    /// </summary>
    private PlayFabPlayerInfo _selfPlayerInfo;

    /// <summary>
    /// 匹配等待时间
    /// </summary>
    private float _matchWaitTime = 7f;

    /// <summary>
    /// 价格表
    /// </summary>
    public int _currentLevelCostNum = 500;
    /// <summary>
    /// 匹配成功后金币开始变化
    /// </summary>
    private bool _isStartCoinNumChanged = false;
    /// <summary>
    /// 总赛金
    /// </summary>
    private float _totalCoinChangeNum = 0;
    /// <summary>
    /// 玩家下注金额
    /// </summary>
    private float _playerChangeCoinNum = 0;

    /// <summary>
    /// SmoothDamp velocity state for the pot and stake counters; it must carry over between frames
    /// for the damping to work.
    /// </summary>
    private float _totalCoinVelocity;
    private float _playerCoinVelocity;

    public float eachTextCharWidth = 42.0f;

    public float maxTextWidth = 270.0f;

    /// <summary>
    /// 游戏关卡
    /// </summary>
    private int sceneIndex = 1;

    /// <summary>
    /// 开始动画总时间
    /// </summary>
    private float _startAnimationTime = 0.5f;
    /// <summary>
    /// 第一次匹配后出现的界面坠落动画
    /// </summary>
    private Tweener _topTitleTweener;
    private Tweener _selfHeadTextureTweener;
    private Tweener _networkTextureTweener;
    /// <summary>
    /// 弹窗动画
    /// </summary>
    private Tweener _downDeskTweener;
    private Tweener _vsScaleTweener;
    private RectTransform _selfInfoRectTransform;
    private RectTransform _networkInfoRectTransform;
    private RectTransform _vsImgRectTransform;
    /// <summary>
    /// Resting anchored positions recorded once in Awake. Each entry animation offsets from these
    /// values, so repeated entries return to the same spot instead of drifting.
    /// </summary>
    private Vector3 _oldTopTitlePosition;
    private Vector3 _oldSelfHeadTexturePosition;
    private Vector3 _oldNetworkTexturePosition;
    private Vector3 _oldDeskPosition;

    public AutoMatch()
    {
    }

    /// <summary>
    /// Caches child widgets by name. Everything later assumes these lookups succeeded.
    /// </summary>
    void Awake()
    {
        instance = this;
        _imgTitle = GameUtility.FindDeepChild<Image>(gameObject, "Image_Title");
        _bgImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_BG");
        _leaveRoomBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_LeaveRoom");
        _matchPlayerAnimation = GameUtility.FindDeepChild<DOTweenAnimation>(gameObject, "MatchPlayerPlane");
        _matchTableAnimation = GameUtility.FindDeepChild<DOTweenAnimation>(gameObject, "MatchTablePlane");
        _totalReardNumTxt_Gray = GameUtility.FindDeepChild<Text>(gameObject, "Text_RewardNumGray");
        _totalRewardNumTxt_White = GameUtility.FindDeepChild<Text>(gameObject, "Text_RewardNumWhite");
        _goldCoinHeap = GameUtility.FindDeepChild<GoldCoinHeap>(gameObject, "GoldCoinHeap");
        _headRunQuick = GameUtility.FindDeepChild<HeadRunQuick>(gameObject, "HeadRunImageList");
        _selfHeadRawImg = GameUtility.FindDeepChild<Image>(gameObject, "RawImage_SelfPlayerHead");
        _selfPlayerName = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfPlayerName");
        _selfPlayerCourntryImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_SelfPlayerCountry");
        _selfCostAssetNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfPlayerCostNum");
        _selfCoinParticle = GameUtility.FindDeepChild(gameObject, "SelfPlayerCoin").gameObject;
        _networkHeadRawImg = GameUtility.FindDeepChild<Image>(gameObject, "RawImage_NetworkPlayeHead");
        _networkPlayerName = GameUtility.FindDeepChild<Text>(gameObject, "Text_NetworkPlayeName");
        _networkPlayerCourntryImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_NetworkPlayerCountry");
        _networkCostAssetNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_NetworkPlayerCostNum");
        _netWorkParticle = GameUtility.FindDeepChild(gameObject, "NetworkPlayerCoin").gameObject;
        _selfInfoRectTransform = GameUtility.FindDeepChild<RectTransform>(gameObject, "SelfInfoShow");
        _networkInfoRectTransform = GameUtility.FindDeepChild<RectTransform>(gameObject, "FriendInfoShow");
        _vsImgRectTransform = GameUtility.FindDeepChild<RectTransform>(gameObject, "Image_VS");
        // Replaces the 7 s default. It is drawn once per Awake, so every re-enable of this window
        // waits the same time before falling back to an AI opponent.
        _matchWaitTime = UnityEngine.Random.Range(10f, 14f);
        _leaveRoomBtn.onClick.AddListener(OnClickLeaveRoomBtn);
        // Must run before any entry animation moves the panels, or the offscreen start positions
        // would be recorded as resting ones.
        InitAnimationTargetPosition();
    }

    void OnEnable()
    {
        _selfPlayerInfo = GamePlayData.Instance.GetSelfPlayFabInfo();
        sceneIndex = GamePlayData.Instance.currentClassicLevelInfo.index;
        _imgTitle.sprite = ResourceManager.GetInstance().GetMatchTitleSprite(sceneIndex);
        _bgImg.sprite = ResourceManager.GetInstance().GetMatchBGSprite(sceneIndex);
        // Stake for this level; the pot shown is twice this value.
        _currentLevelCostNum = GamePlayData.Instance.netCurrentLevelCostNum;
        _headRunQuick.gameObject.SetActive(true);
        _headRunQuick.StartHeadImageAnimation();
        // Coin particles and the opponent's flag stay hidden until a match is made.
        _netWorkParticle.gameObject.SetActive(false);
        _selfCoinParticle.gameObject.SetActive(false);
        _networkPlayerCourntryImg.enabled = false;

        //发起短匹配
        MatchPlayerInfo matchInfo = new MatchPlayerInfo();
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!    " + _selfPlayerInfo.displayName);
        matchInfo.headSprite = _selfPlayerInfo.playerHeadSprite;
        matchInfo.playerName = _selfPlayerInfo.displayName;
        matchInfo.countryCode = _selfPlayerInfo.countryCode;
        matchInfo.bulletId = GamePlayData.Instance.CurrentEquipBulletId;
        matchInfo.scopeId = GamePlayData.Instance.CurrentEquipScopeID;
        matchInfo.weaponId = GamePlayData.Instance.CurrentEquipWeaponId;
        InitSelfPlayerInfo(matchInfo);
        GamePlayData.Instance.SetGameMode(GameMode.NetWorkFight);
        _selfCostAssetNumTxt.text = _currentLevelCostNum + "";
        _networkCostAssetNumTxt.text = _currentLevelCostNum + "";
        _networkPlayerName.text = string.Empty;
        // With the "###,###" format a stake of 500 gives "1,000"; a value of zero formats as an
        // empty string.
        _totalReardNumTxt_Gray.text = (_currentLevelCostNum * 2).ToString("###,###");
        _totalRewardNumTxt_White.text = string.Empty;
        // Replaces the plain text set above with the grouped form, e.g. 1500 becomes "1,500".
        _selfCostAssetNumTxt.text = _currentLevelCostNum.ToString("###,###");
        _networkCostAssetNumTxt.text = _currentLevelCostNum.ToString("###,###");
        // These listeners are removed in OnDisable, so each enable/disable cycle adds and removes
        // exactly one of each.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Google_HeadLoad_Success_Other", LoadHeadImgSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Google_Match_Success", MatchSuccess);
        AudioManager.instance.PlayLoopEffect(SoundType.Sound_Search);
        //游戏音乐播放暂停
        AudioManager.instance.StopPlayGamingMusic();
        // AI fallback timer. InitNetworkPlayerInfo and LeaveRoom cancel it, so a real match found
        // first stops it from firing.
        Invoke("LeaveRoomToFight", _matchWaitTime);
        // Polls instead of joining at once, because joining is only attempted once the client
        // reports it is at the master server.
        InvokeRepeating("CheckToJoinRoom", 0.1f, 0.1f);
    }


    void CheckToJoinRoom()
    {
        // Only in the ConnectedToMasterserver state is a random-room join issued. The poll then
        // cancels itself, so each enable sends at most one join request.
        if (PhotonRaceManager.instance != null &&
        PhotonRaceManager.instance.IsConnectedAndReady &&
        PhotonRaceManager.instance.State == ClientState.ConnectedToMasterserver)
        {
            Debug.Log("ToJoinRoom");
            // Raised before the join and cleared again in LeaveRoom.
            GamePlayData.Instance.IsInAutoMatchPlane = true;
            PhotonRaceManager.instance.JoinRandomRoom(sceneIndex);
            CancelInvoke("CheckToJoinRoom");
        }
    }

    /// <summary>
    /// Undoes what OnEnable started: both event listeners, the scrolling heads and the search loop
    /// sound.
    /// </summary>
    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Google_HeadLoad_Success_Other", LoadHeadImgSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Google_Match_Success", MatchSuccess);
        _headRunQuick.StopHeadImageAnimation();
        AudioManager.instance.StopLoopEffect();
    }

    /// <summary>
    /// Swaps the placeholder head that InitNetworkPlayerInfo gives a human opponent for the loaded
    /// picture stored in GamePlayData.
    /// </summary>
    void LoadHeadImgSuccess()
    {
        _networkHeadRawImg.sprite = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().headSprite;
    }

    /// <summary>
    /// 匹配成功
    /// </summary>
    void MatchSuccess()
    {
        // Event name carries the level, e.g. level 3 appends "_3".
        PlayFabManager.instance.WritePlayerEvent(Analytics.matchWithNetworkPlayer + "_" + sceneIndex);
        InitNetworkPlayerInfo(GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo());
    }

    /// <summary>
    /// 初始化玩家自己信息
    /// </summary>
    /// <param name="mpi"></param>
    public void InitSelfPlayerInfo(MatchPlayerInfo mpi)
    {
        GamePlayData.Instance.SetSelfMatchPlayerInfo(mpi);
        _selfPlayerName.text = mpi.playerName;
        _selfHeadRawImg.sprite = mpi.headSprite;
        _selfPlayerCourntryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(mpi.countryCode);
    }

    /// <summary>
    /// 初始化网络匹配玩家信息
    /// </summary>
    /// <param name="mpi">网络Player数据</param>
    public void InitNetworkPlayerInfo(MatchPlayerInfo mpi)
    {
        // Shared end point of the human and AI paths. It runs the result sound, records the
        // opponent and starts the match-success sequence.
        AudioManager.instance.StopLoopEffect();
        AudioManager.instance.PlayEffect(SoundType.Sound_SearchDown);
        // Read later by AsyncLoadScene to decide how player objects are created.
        _isAiPlayer = mpi.isAI;
        // Without this cancel, a human match could be followed by the timer also building an AI
        // opponent.
        CancelInvoke("LeaveRoomToFight");
        if (!mpi.isAI)
        {
            // A human opponent shows a placeholder until the "On_Google_HeadLoad_Success_Other"
            // event delivers the real head.
            mpi.headSprite = ResourceManager.GetInstance().GetUnheadTexture();
        }
        _headRunQuick.StopHeadImageAnimation();
        GamePlayData.Instance.SetNetworkMatchPlayerInfo(mpi);
        _networkPlayerName.text = mpi.playerName;
        _networkPlayerCourntryImg.enabled = true;
        _networkPlayerCourntryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(mpi.countryCode);
        if (mpi.isAI)
        {
            // The AI head appears after a random 0.3–1.5 s delay; until then the opponent slot
            // keeps whatever sprite it already had.
            StartCoroutine(DelayTimeCallBack(UnityEngine.Random.Range(0.3f, 1.5f), () => _networkHeadRawImg.sprite = mpi.headSprite));
        }
        else
        {
            _networkHeadRawImg.sprite = mpi.headSprite;
        }
        // The leave button is hidden from here on; the stake is taken in the next call.
        _leaveRoomBtn.gameObject.SetActive(false);
        MatchSuccessAnimation();
        MatchSuccessToStartGame();
    }

    private void MatchSuccessAnimation()
    {
        // This takes the stake from the coin total when the match is confirmed.
        GamePlayData.Instance.AddCoinNum(-_currentLevelCostNum);
        // Both panel animations replay from the start. Once the player animation's duration has
        // passed, the coin particles for both sides are switched on.
        _matchPlayerAnimation.DORestart();
        _matchTableAnimation.DORestart();
        StartCoroutine(DelayTimeCallBack(_matchPlayerAnimation.duration, () =>
        {
            _selfCoinParticle.gameObject.SetActive(true);
            _netWorkParticle.gameObject.SetActive(true);
        }));
    }

    /// <summary>
    /// 匹配成功到开始游戏
    /// </summary>
    private void MatchSuccessToStartGame()
    {
        // Timing: 0.2 s after the match the coin count-up and coin heap start. 2 s later
        // StartLoadGameScene runs, and it waits another 2 s, so the scene load begins about 4.2 s
        // after the match.
        Debug.LogWarning("Success To load Scene");
        StartCoroutine(DelayTimeCallBack(0.2f, () =>
        {
            DealTotalRewardTxtFontSize();
            // Starts each side's stake display at the full stake; Update then drains it to 0 while
            // the pot fills to twice the stake.
            _playerChangeCoinNum = _currentLevelCostNum;
            _isStartCoinNumChanged = true;
            _goldCoinHeap.gameObject.SetActive(true);
            _goldCoinHeap.InCoinHeap();
            Debug.LogWarning("Success To load Scene");
            StartCoroutine(DelayTimeCallBack(2f, () =>
            {
                StartLoadGameScene();
            }));
        }));
    }

    /// <summary>
    /// 点击离开按钮回调
    /// </summary>
    void OnClickLeaveRoomBtn()
    {
        // The loading tip pushed here is popped, along with one more entry, in CheckWhiteLeaveRoom
        // once leaving has finished.
        UIMainController.GetInstance().HttpPush(UIType.GlobalLoadingTips);
        LeaveRoom();
        // Leaving is asynchronous, so completion is polled every 0.1 s.
        InvokeRepeating("CheckWhiteLeaveRoom", 0.1f, 0.1f);
    }


    /// <summary>
    /// 等待离开房间完成
    /// </summary>
    void CheckWhiteLeaveRoom()
    {
        // Two exits count as done: there is no manager or no connection at all, or the client is
        // connected and back at the master server. Both clear the match data, pop twice and stop
        // polling.
        if (PhotonRaceManager.instance == null || (!PhotonNetwork.IsConnected))
        {
            GamePlayData.Instance.ClearMatchPlayerInfo();
            UIMainController.GetInstance().HttpPop();
            UIMainController.GetInstance().HttpPop();
            CancelInvoke("CheckWhiteLeaveRoom");
        }
        else if (PhotonNetwork.IsConnectedAndReady &&
        PhotonRaceManager.instance.State == ClientState.ConnectedToMasterserver)
        {
            GamePlayData.Instance.ClearMatchPlayerInfo();
            UIMainController.GetInstance().HttpPop();
            UIMainController.GetInstance().HttpPop();
            CancelInvoke("CheckWhiteLeaveRoom");
        }
    }

    /// <summary>
    /// 匹配失败到本地匹配
    /// </summary>
    void LeaveRoomToFight()
    {
        // Reached only through the timer set in OnEnable, when no opponent arrived in time.
        CreateAIPlayer();
    }

    /// <summary>
    /// 创建对手
    /// </summary>
    void CreateAIPlayer()
    {
        // Leaving first also cancels the pending join poll and timer, so no Photon room stays open
        // while playing the AI.
        LeaveRoom();
        PlayFabManager.instance.WritePlayerEvent(Analytics.matchWithAiPlayer + "_" + sceneIndex);
        MatchPlayerInfo netMPInfo = new MatchPlayerInfo();
        // Name and country come from GamePlayData's computer-player data; the head is picked at
        // random.
        ComputerPlayerInfo cpInfo = GamePlayData.Instance.GetComputerInfo();
        netMPInfo.playerName = cpInfo.playerName;
        netMPInfo.countryCode = cpInfo.country;
        netMPInfo.headSprite = GetAIHeadImage();
        Debug.Log("!!!!!!!!!!!!!22!!!!!!!!!!!!    " + netMPInfo.countryCode);
        // The AI gets the weapon, bullet and scope ids taken from the packType2PackaItemInfo
        // entries for each item type.
        netMPInfo.weaponId = GamePlayData.Instance.GetPackageItemId(GamePlayData.Instance.packType2PackaItemInfo[PackageItemType.Weapon]);
        netMPInfo.bulletId = GamePlayData.Instance.GetPackageItemId(GamePlayData.Instance.packType2PackaItemInfo[PackageItemType.Bullet]);
        netMPInfo.scopeId = GamePlayData.Instance.GetPackageItemId(GamePlayData.Instance.packType2PackaItemInfo[PackageItemType.SniperScope]);
        // Marks the opponent as AI, so InitNetworkPlayerInfo keeps the random head and shows it
        // after a delay.
        netMPInfo.isAI = true;
        InitNetworkPlayerInfo(netMPInfo);
    }

    /// <summary>
    /// 开始加载游戏界面
    /// </summary>
    public void StartLoadGameScene()
    {
        // Hidden again in case this is reached directly; the scene switch follows after 2 s.
        _leaveRoomBtn.gameObject.SetActive(false);
        GameUtility.GetInstance().DelayTime(2.0f, delegate
        {
            LoadScenesManager.Instance.LoadScene("Game");
        });
    }

    private bool _isAiPlayer = false;

    /// <summary>
    /// 离开房间
    /// </summary>
    private void LeaveRoom()
    {
        // Cancels both scheduled calls so neither a join nor an AI fallback fires after leaving.
        CancelInvoke("CheckToJoinRoom");
        CancelInvoke("LeaveRoomToFight");
        GamePlayData.Instance.IsInAutoMatchPlane = false;
        PhotonRaceManager.instance.LeaveRoom();
    }
    /// <summary>
    /// 延迟回调
    /// </summary>
    /// <param name="time"></param>
    /// <param name="callBack"></param>
    /// <returns></returns>
    private IEnumerator DelayTimeCallBack(float time, Action callBack = null)
    {
        // Runs as a coroutine on this object; deactivating the window stops it, and a pending
        // callback is then dropped.
        yield return new WaitForSeconds(time);
        if (callBack != null)
        {
            callBack();
        }
    }

    private Sprite GetAIHeadImage()
    {
        List<Sprite> headSprites = ResourceManager.GetInstance().GetHeadSprites();
        // Random.Range with int bounds excludes the upper bound, so index is always a valid slot
        // when the list is non-empty. For an empty list the fallback texture is used instead.
        int index = UnityEngine.Random.Range(0, headSprites.Count);
        return headSprites.Count > 0 ? headSprites[index] : GameUtility.TextureToSprite(ResourceManager.GetInstance().NoNetHeadShow);
    }

    private void DealTotalRewardTxtFontSize()
    {
        // Gives the white counter the gray text's size and position, so the count-up sits exactly
        // over the gray total.
        _totalRewardNumTxt_White.rectTransform.sizeDelta = _totalReardNumTxt_Gray.rectTransform.sizeDelta;
        _totalRewardNumTxt_White.rectTransform.anchoredPosition = _totalReardNumTxt_Gray.rectTransform.anchoredPosition;
    }

    /// <summary>
    /// Example with a stake of 500: the pot damps from 0 toward 1000 and each stake from 500 toward
    /// 0, with a 0.2 s smoothing time. Once the pot reaches 990 it snaps to 1000, counting stops
    /// and both stakes show "0".
    /// </summary>
    void Update()
    {
        if (_isStartCoinNumChanged)
        {
            _totalCoinChangeNum = Mathf.SmoothDamp(_totalCoinChangeNum, _currentLevelCostNum * 2, ref _totalCoinVelocity, 0.2f);
            _playerChangeCoinNum = Mathf.SmoothDamp(_playerChangeCoinNum, 0, ref _playerCoinVelocity, 0.2f);
            // SmoothDamp only approaches its target asymptotically, so a 10-coin margin is used to
            // end the count-up.
            if (_totalCoinChangeNum >= _currentLevelCostNum * 2 - 10)
            {
                _totalCoinChangeNum = _currentLevelCostNum * 2;
                _isStartCoinNumChanged = false;
                _playerChangeCoinNum = 0;
                _totalRewardNumTxt_White.text = ((int)_totalCoinChangeNum).ToString("###,###");
                _selfCostAssetNumTxt.text = "0";
                _networkCostAssetNumTxt.text = "0";
            }
            else
            {
                _totalRewardNumTxt_White.text = ((int)_totalCoinChangeNum).ToString("###,###");
                _selfCostAssetNumTxt.text = ((int)(_playerChangeCoinNum)).ToString("###,###");
                _networkCostAssetNumTxt.text = ((int)(_playerChangeCoinNum)).ToString("###,###");
            }
        }
    }

    private void InitAnimationTargetPosition()
    {
        _oldTopTitlePosition = _imgTitle.rectTransform.anchoredPosition;
        _oldDeskPosition = _matchTableAnimation.GetComponent<RectTransform>().anchoredPosition;
        _oldSelfHeadTexturePosition = _selfInfoRectTransform.anchoredPosition;
        _oldNetworkTexturePosition = _networkInfoRectTransform.anchoredPosition;
    }

    /// <summary>
    /// Entry animation. The VS image is hidden at 5x scale; the title starts 500 units up, the
    /// table 800 down, the own panel 500 left and the opponent's panel 500 right. All tween back
    /// over 0.5 s, and when the title lands the VS image appears and shrinks to 1x in 0.1 s.
    /// </summary>
    private void DoEnableAnimation()
    {
        _vsImgRectTransform.gameObject.transform.localScale =
             new Vector3(5f, 5f, 5f);
        _vsImgRectTransform.gameObject.SetActive(false);
        _imgTitle.rectTransform.anchoredPosition = _oldTopTitlePosition + new Vector3(0, 500, 0);
        _matchTableAnimation.GetComponent<RectTransform>().anchoredPosition = _oldDeskPosition + new Vector3(0, -800, 0);
        _selfInfoRectTransform.anchoredPosition = _oldSelfHeadTexturePosition + new Vector3(-500, 0, 0);
        _networkInfoRectTransform.anchoredPosition = _oldNetworkTexturePosition + new Vector3(500, 0, 0);
        _topTitleTweener = _imgTitle.rectTransform.DOLocalMoveY(_oldTopTitlePosition.y, _startAnimationTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            _vsImgRectTransform.gameObject.SetActive(true);
            _vsScaleTweener = _vsImgRectTransform.DOScale(1.0f, 0.1f).SetEase(Ease.Linear);
        });
        _downDeskTweener = _matchTableAnimation.GetComponent<RectTransform>().DOLocalMoveY(_oldDeskPosition.y, _startAnimationTime).SetEase(Ease.Linear);
        _selfHeadTextureTweener = _selfInfoRectTransform.GetComponent<RectTransform>().DOLocalMoveX(_oldSelfHeadTexturePosition.x, _startAnimationTime).SetEase(Ease.InOutBack);
        _networkTextureTweener = _networkInfoRectTransform.DOLocalMoveX(_oldNetworkTexturePosition.x, _startAnimationTime).SetEase(Ease.InOutBack);
    }

    /// <summary>
    /// Kill(false) stops the tweens where they are without jumping to their end. The VS tween is
    /// null-checked because it is created only when the title tween completes.
    /// </summary>
    private void KillStartAnimation()
    {
        if (_vsScaleTweener != null)
        {
            _vsScaleTweener.Kill(false);
        }
        _topTitleTweener.Kill(false);
        _downDeskTweener.Kill(false);
        _selfHeadTextureTweener.Kill(false);
        _networkTextureTweener.Kill(false);
    }

    /// <summary>
    /// Both entry hooks play the same slide-in animation.
    /// </summary>
    public override void OnWindowEnter()
    {
        DoEnableAnimation();
    }

    public override void OnWindowEnable()
    {
        Debug.Log("Match Aniamtion");
        DoEnableAnimation();
    }

    public override void OnWindowExit()
    {
        KillStartAnimation();
    }

    AsyncOperation _sceneLoadOperation;

    void AsyncLoad(string sceneName)
    {
        StartCoroutine(AsyncLoadScene(sceneName));
    }

    /// <summary>
    /// Starts loading with activation held back; Unity then keeps progress at 0.9 until activation
    /// is allowed. At that point players are created, and after 2 s the scene is activated.
    /// </summary>
    private IEnumerator AsyncLoadScene(string sceneName)
    {
        Debug.LogWarning("LoadScenes");
        _sceneLoadOperation = SceneManager.LoadSceneAsync(sceneName);
        yield return new WaitForEndOfFrame();
        _sceneLoadOperation.allowSceneActivation = false;
        while (_sceneLoadOperation.progress < 0.9f)
        {
            Debug.LogWarning(_sceneLoadOperation.progress);
            yield return new WaitForEndOfFrame();
        }
        Debug.LogWarning("CreateTargetPlayer");
        // For an AI match, two local LocalPlayer objects are made, one as the opponent and one as
        // self. For a human match, only self is created through Photon as "LocalPlayer_Net".
        if (_isAiPlayer)
        {
            LocalPlayer localPlayer = GameObject.Instantiate(ResourceManager.GetInstance().GetLocalPlayer());
            Debug.LogWarning("CreateTargetPlayer1");
            GamePlayData.Instance.networkPlayer = localPlayer;
            GamePlayData.Instance.selfLocalPlayer = GameObject.Instantiate(ResourceManager.GetInstance().GetLocalPlayer());
            Debug.LogWarning("CreateTargetPlayer2");
        }
        else
        {
            GamePlayData.Instance.selfLocalPlayer = PhotonRaceManager.instance.photonInstance.CreatePlayer("LocalPlayer_Net").GetComponent<LocalPlayer>();
        }
        yield return new WaitForSeconds(2f);
        Debug.LogWarning("allowSceneActivation");
        _sceneLoadOperation.allowSceneActivation = true;
    }
}
