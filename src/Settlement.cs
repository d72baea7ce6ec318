/*
 * Drives the end-of-game result window for two kinds of play. The single-level `Init` shows a
 * score and a medal or a lost heart, then offers buttons to go to the lobby, the next level or a
 * retry. The network `Init` replays the stored round scores one round at a time, adding cup counts
 * through a chain of tweens and delayed callbacks. It then shows each player and animates the coin
 * reward in `Update`, then offers leave, replay and a rewarded-video bonus. Ad results come back
 * through an event that is subscribed while the window is enabled. Guard flags stop the network
 * result and reward steps from running twice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

/// <summary>
/// A single window that hosts both the single-level panel and the network-match panel, switching
/// between them in the two `Init` overloads.
/// </summary>
public class Settlement : UIBaseWindow
{
   /// <summary>
   /// Starts at 1 and is replaced by the current classic level's index in the network `Init`; it
   /// picks the match background sprite and is appended to the win analytics event.
   /// </summary>
   private int _matchSceneIndex = 1;

    #region     单局比赛的结算  Variable

    private Text _text_WinTitle;
    private Text _text_LoseTitle;
    private Text _text_Score;      //  总分数
    private Image _image_WinMedal;
    private Image _image_LoseMedal;

    /// <summary>
    /// Sparkle effect and overlay image shown once the win medal has finished scaling in; both
    /// start hidden in `Awake`.
    /// </summary>
    private Transform _blingSingleStarParticle;
    private Image _blingStarImg;
    /// <summary>
    /// Heart and text tweens that are replayed with `DORestart` on a loss; their `duration` values
    /// also set the delays before the next steps.
    /// </summary>
    private DOTweenAnimation _loseHeartAnimation;
    private DOTweenAnimation _loseHeartTextAnimation;

    /// <summary>
    /// Show the level's three target scores, filled from `eachStarTargetScore` indexes 2, 1 and 0
    /// respectively.
    /// </summary>
    private Text _text_GoldScore;
    private Text _text_SilverScore;
    private Text _text_BronzeScore;

    /// <summary>
    /// Only one of these two labels is shown on the shared next/continue button, chosen by
    /// `ShowSingleBtn`.
    /// </summary>
    private Text _text_NextBtn;
    private Text _text_ContinueBtn;
    private Text _spentHeartTips; 

    /// <summary>
    /// Both start hidden and are revealed only after the title animation ends, so they cannot be
    /// pressed mid-animation.
    /// </summary>
    private Button returnBtn;
    private Button nextOrContinueBtn;

    #endregion

    #region 网络回合比赛的结算  Variable

    //  varialbe  about judge    

    private GameObject _singleSettlement;
    /// <summary>
    /// Bottom button strip; `Init` parks it far below the screen and slides it up.
    /// </summary>
    private Transform _singleBottomPlane;
    private Image _singleBg;
    private Image _settlementBg;

    /// <summary>
    /// Root of the network result panel. It holds a judge sub-panel that replays the rounds and a
    /// real sub-panel that shows the players and the coin reward.
    /// </summary>
    private GameObject _networkSettlement;
    
    /// <summary>
    /// Moved up by 100 units when the coin animation ends, just before the double-reward button
    /// appears.
    /// </summary>
    private GameObject _matchTabPlane;
    private Button _networkLeaveBtn;
    private Button _networkReplayBtn;
    /// <summary>
    /// Hidden in `Awake`; its click listener is added only after the coin animation, so the video
    /// bonus cannot be requested earlier.
    /// </summary>
    private Button _doubleRewardBtn;

    private Image _matchBg;
    /// <summary>
    /// One row per round, taken from the children of `RoundItenParent` in hierarchy order; list
    /// index N is the row for round index N.
    /// </summary>
    private List<RoundItemScore> _listRoundItemScore = new List<RoundItemScore>();

    /// <summary>
    /// Panel that replays rounds; it is active first and is swapped for `_realSettlement` once the
    /// winner is known.
    /// </summary>
    private GameObject _judgeSettlement;
    /// <summary>
    /// Cup count images whose sprite is replaced with the current count on each round result.
    /// </summary>
    private Image _selfCupNumImg;
    private Image _networkCupNumImg;
    private Text _judgeTitleTxt;

    // variable about real

    private GameObject _realSettlement;
    /// <summary>
    /// Coin pile effect that is shown and told to spill out when the reward count starts, then
    /// hidden 2 s later.
    /// </summary>
    private GoldCoinHeap _goldCoinHeap;
    private GameObject _selfWinCoinParticle;     //  赢得金币的粒子特效
    private GameObject _networkWinCoinParticle;
    private GameObject _selfWinItemTitle;        //  是否是赢家的模块
    private GameObject _networkWinItemTitle; 
    private Text _selfWinCoinNumTxt;             //  赢得金币的数量
    private Text _networkWinCoinNumTxt;
    /// <summary>
    /// Gray text holds the full reward amount; the white text is laid over it and counts down to
    /// zero in `Update`.
    /// </summary>
    private Text _totalWinCoinNumTxt_Gray;
    private Text _totalWinCoinNumTxt_White;      //  总金币奖励 的文本

    #region  玩家信息的变量

    //  变量
    
    private Image _selfHeadRawImg;     //玩家的头像
    private Text _selfPlayerName;      //玩家的昵称
    private Image _selfPlayerCountryImg;   //玩家的国家图片

    private Image _networkHeadRawImg;     //玩家的头像
    private Text _networkPlayerName;      //玩家的昵称
    private Image _networkPlayerCourntryImg;   //玩家的国家图片
    
    #endregion

    /// <summary>
    /// Total reward pot, set to twice `netCurrentLevelCostNum` in the network `Init`. Example: a
    /// cost of 250 gives a pot of 500.
    /// </summary>
    int _netTotalRewardNum;

    /// <summary>
    /// Keyed by round number starting at 1; each list holds the own score at index 0 and the enemy
    /// score at index 1.
    /// </summary>
    Dictionary<int, List<int>> _roundScoreDict = new Dictionary<int, List<int>>();  //  每一轮的得分情况

    /// <summary>
    /// Zero-based index of the round being shown. The dictionary key for it is `_roundNum + 1`, and
    /// the row in `_listRoundItemScore` is `_roundNum`.
    /// </summary>
    int _roundNum = 0;
    
    /// <summary>
    /// Decided by the cup totals in `ShowJudgeResultAnimation`, or set true directly when the
    /// opponent left; it picks whose coin text and particle are used.
    /// </summary>
    bool _isSelfWin = false;

    #endregion

    /// <summary>
    /// Set by the single-level `Init`; the next/continue click handler reads `isWin` from it.
    /// </summary>
    LocalSettlementInfo _localSettlementInfo;
    public LocalSettlementInfo localSettlementInfo { get { return _localSettlementInfo; } set { _localSettlementInfo = value; } }

    bool _isNetworkPlayerLeaveTheGame = false;

    /// <summary>
    /// Copied from `GamePlayData` in `Awake`; looked up by integer key and then by `_gameLanguage`
    /// for the result title and the ad failure dialog.
    /// </summary>
    Dictionary<int, StringTranslate> _stringTranslateDic = new Dictionary<int, StringTranslate>();

    GameLanguage _gameLanguage = GameLanguage.arabic;

    /// <summary>
    /// Static handle to the most recently awakened window, assigned in `Awake`.
    /// </summary>
    public static Settlement Instance = null;

    /// <summary>
    /// Cups per side. A win adds to one side, a loss to the other and a draw to both. The final
    /// winner needs strictly more cups, so equal totals count as a loss for self.
    /// </summary>
    int selfCupNum = 0, netWorkCupNum = 0;

    /// <summary>
    /// Guard so the result title, reward and play-time count run only once even if
    /// `ShowJudgeResultAnimation` is reached again.
    /// </summary>
    bool _isDoJudgeResultAnimation = false;

    MatchPlayerInfo _selfMatchInfo;
    MatchPlayerInfo _netWorkMatchInfo;


    /// <summary>
    /// Caches every UI reference by child name and hides the parts revealed later by animations. It
    /// then wires the button handlers. The `FindDeepChild` lookups below have no null checks, so
    /// each named child must exist in the prefab.
    /// </summary>
    void Awake()
    {
        // Published before anything else so other code can reach this window as soon as it wakes.
        Instance = this;

        _text_WinTitle = GameUtility.FindDeepChild<Text>(gameObject, "Text_Win");
        _text_LoseTitle = GameUtility.FindDeepChild<Text>(gameObject, "Text_Lose");
        _text_Score = GameUtility.FindDeepChild<Text>(gameObject, "Text_Score");
        _image_WinMedal = GameUtility.FindDeepChild<Image>(gameObject, "Image_WinMedal");
        _blingSingleStarParticle = GameUtility.FindDeepChild(gameObject, "WinMedalShining");
        _blingStarImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_MedalBling");
        _singleBottomPlane = GameUtility.FindDeepChild(gameObject, "SingleBottomPlane");
        _singleBg = GameUtility.FindDeepChild<Image>(gameObject, "Image_SingleBG");
        _spentHeartTips = GameUtility.FindDeepChild<Text>(gameObject, "Text_SpentHeart");
        _matchTabPlane = GameUtility.FindDeepChild(gameObject, "MatchTablePlane").gameObject;
        
        _blingStarImg.gameObject.SetActive(false);
        _blingSingleStarParticle.gameObject.SetActive(false);
        _spentHeartTips.gameObject.SetActive(false);

        _settlementBg = GameUtility.FindDeepChild<Image>(gameObject, "SingleImage_Table");

        _image_LoseMedal = GameUtility.FindDeepChild<Image>(gameObject, "Image_LoseMedal");
        _loseHeartAnimation = GameUtility.FindDeepChild<DOTweenAnimation>(_image_LoseMedal.gameObject, "Image_RedHeart");
        _loseHeartTextAnimation = GameUtility.FindDeepChild<DOTweenAnimation>(_image_LoseMedal.gameObject, "Text_LoseEnergy");

        _text_GoldScore = GameUtility.FindDeepChild<Text>(gameObject, "Text_ScoreGoldMedal");
        _text_SilverScore = GameUtility.FindDeepChild<Text>(gameObject, "Text_ScoreSilverMedal");
        _text_BronzeScore = GameUtility.FindDeepChild<Text>(gameObject, "Text_ScoreBronzeMedal");

        _text_NextBtn = GameUtility.FindDeepChild<Text>(gameObject, "Text_Next");
        _text_ContinueBtn = GameUtility.FindDeepChild<Text>(gameObject, "Text_Continue");

        returnBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Return");
        nextOrContinueBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Next");

        returnBtn.gameObject.SetActive(false);
        nextOrContinueBtn.gameObject.SetActive(false);

        _matchBg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Matchbg");

        _singleSettlement = GameUtility.FindDeepChild(gameObject, "SingleSettlement").gameObject;
        _networkSettlement = GameUtility.FindDeepChild(gameObject, "NetworkSettlement").gameObject;
        
        //  network variable 

        _networkLeaveBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_NetworkLeave");
        _networkReplayBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_ReplayAgainBtn");
        _judgeSettlement = GameUtility.FindDeepChild(_networkSettlement, "JudgeSettlement").gameObject;

        _doubleRewardBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_DoubleReward");
        _doubleRewardBtn.gameObject.SetActive(false);

        Transform _l_RoundItemScoreParent = GameUtility.FindDeepChild(_judgeSettlement, "RoundItenParent");
        Debug.Log(_l_RoundItemScoreParent.name);

        // Every row is hidden here and shown only when its round is replayed in
        // `SettlemntCupAnimation`.
        foreach(Transform item in _l_RoundItemScoreParent)
        {
            _listRoundItemScore.Add(item.GetComponent<RoundItemScore>());
            item.gameObject.SetActive(false);
        }

        _selfCupNumImg = GameUtility.FindDeepChild<Image>(_judgeSettlement, "Image_SelfCup");
        _networkCupNumImg = GameUtility.FindDeepChild<Image>(_judgeSettlement, "Image_NetworkCup");
        _judgeTitleTxt = GameUtility.FindDeepChild<Text>(_judgeSettlement, "Text_JudgeTitle");
        _realSettlement = GameUtility.FindDeepChild(_networkSettlement, "RealSettlement").gameObject;
        
        _goldCoinHeap = GameUtility.FindDeepChild<GoldCoinHeap>(_realSettlement, "GoldCoinHeap");
        _selfWinCoinParticle = GameUtility.FindDeepChild(_realSettlement, "SelfPlayerCoin").gameObject;
        _networkWinCoinParticle = GameUtility.FindDeepChild(_realSettlement, "NetworkPlayerCoin").gameObject;
        _selfWinCoinNumTxt = GameUtility.FindDeepChild<Text>(_realSettlement, "Text_SelfPlayerCostNum");
        _networkWinCoinNumTxt = GameUtility.FindDeepChild<Text>(_realSettlement, "Text_NetworkPlayerCostNum");

        _totalWinCoinNumTxt_Gray = GameUtility.FindDeepChild<Text>(_realSettlement, "Text_RewardNumGray");
        _totalWinCoinNumTxt_White = GameUtility.FindDeepChild<Text>(_realSettlement, "Text_RewardNumWhite");

        _selfHeadRawImg = GameUtility.FindDeepChild<Image>(_realSettlement, "RawImage_SelfPlayerHead");
        _selfPlayerName = GameUtility.FindDeepChild<Text>(_realSettlement, "Text_SelfPlayerName");
        _selfPlayerCountryImg = GameUtility.FindDeepChild<Image>(_realSettlement, "Image_SelfPlayerCountry");

        _networkHeadRawImg = GameUtility.FindDeepChild<Image>(_realSettlement, "RawImage_NetworkPlayeHead");
        _networkPlayerName = GameUtility.FindDeepChild<Text>(_realSettlement, "Text_NetworkPlayeName");
        _networkPlayerCourntryImg = GameUtility.FindDeepChild<Image>(_realSettlement, "Image_NetworkPlayerCountry");

        // Coin texts start at "0" and are later overwritten by the `Update` count for the winner's
        // side only.
        _selfWinCoinNumTxt.text = "0";
        _networkWinCoinNumTxt.text = "0";
        
        _judgeTitleTxt.text = string.Empty;

        _networkLeaveBtn.gameObject.SetActive(false);
        _networkReplayBtn.gameObject.SetActive(false);

        // Leave loads the lobby with no extra flag.
        EventTriggerListener.OnClickAddListener(_networkLeaveBtn, () => 
        {

            LoadScenesManager.Instance.LoadScene("Lobby");
        }
        , true);

        // Replay differs from Leave only by setting `networkToNext` before loading the lobby.
        EventTriggerListener.OnClickAddListener(_networkReplayBtn, () => 
        {

            GamePlayData.Instance.networkToNext = true;

            LoadScenesManager.Instance.LoadScene("Lobby");
        }
        , true);

        //  回退界面的按钮回调

        EventTriggerListener.OnClickAddListener(returnBtn, () => {


            // In a network fight the Photon room is left before going back; `LeaveRoom` does
            // nothing when no race manager exists.
            if (GamePlayData.Instance.GetGameMode() == GameMode.NetWorkFight)
            {
                LeaveRoom();
            }

            LoadScenesManager.Instance.LoadScene("Lobby");
            
        }, true);

        //  继续界面的按钮回调

        EventTriggerListener.OnClickAddListener(nextOrContinueBtn, () => {

            // A win flags the next level and returns to the lobby; a loss reloads the game scene
            // to retry.
            if(localSettlementInfo.isWin)
            {
                GamePlayData.Instance.isGoNextLevel = true;

                LoadScenesManager.Instance.LoadScene("Lobby");
            }
            else
            { 
                //  失败 则继续 
                
                LoadScenesManager.Instance.LoadScene("Game");
            }

        }, true);

        // In network fight mode the room is already left when the window wakes, before any result
        // is shown.
        if (GamePlayData.Instance.GetGameMode() == GameMode.NetWorkFight)
        {
            LeaveRoom();
        }

        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;

        // Counts one play each time a result window is created, for either mode.
        GamePlayData.Instance.InGamePlayTimes ++;
    }


    /// <summary>
    /// Sets up and animates the single-level result. Every title, medal and button-label object is
    /// hidden first, then revealed in order by the tween chain: score panel, medal, heart (on a
    /// loss), title, then buttons.
    /// </summary>
    public void Init(LocalSettlementInfo localSettlementInfo)
    {
        _singleSettlement.gameObject.SetActive(true);
        _networkSettlement.gameObject.SetActive(false);

        _text_WinTitle.transform.parent.gameObject.SetActive(false);
        _text_WinTitle.gameObject.SetActive(false);
        _text_LoseTitle.gameObject.SetActive(false);

        _text_NextBtn.gameObject.SetActive(false);
        _text_ContinueBtn.gameObject.SetActive(false);

        _image_LoseMedal.gameObject.SetActive(false);
        _image_WinMedal.gameObject.SetActive(false);

        this.localSettlementInfo = localSettlementInfo;

        if (localSettlementInfo.isWin)
        {
            // `GetWinMedalName` also writes `recordType`, so it has to run before
            // `UpdateSingleLevelStarState`, which is passed that `recordType`.
            PlayFabManager.instance.WritePlayerEvent(Analytics.playSingleSuccess + "_" + localSettlementInfo.localGameLevelInfo.levelIndex);
            _image_WinMedal.sprite = ResourceManager.GetInstance().GetWinMdealSprite(GetWinMedalName());
            GamePlayData.Instance.UpdateSingleLevelStarState(localSettlementInfo.localGameLevelInfo.levelIndex, localSettlementInfo.localGameLevelInfo.recordType);
        }
        else
        {
            // A loss costs one red heart immediately, before any animation plays.
            GamePlayData.Instance.SpentRedHeart();
        }

        // Stretches the table background to the real screen width so it spans the display.
        _settlementBg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GameConfig.realScreenWidth);
        _singleBg.sprite = ResourceManager.GetInstance().GetSingleBg(localSettlementInfo.isWin);

        _text_Score.text = localSettlementInfo.getScore + string.Empty;

        _text_GoldScore.text = localSettlementInfo.localGameLevelInfo.eachStarTargetScore[2] + string.Empty;
        _text_SilverScore.text = localSettlementInfo.localGameLevelInfo.eachStarTargetScore[1] + string.Empty;
        _text_BronzeScore.text = localSettlementInfo.localGameLevelInfo.eachStarTargetScore[0] + string.Empty;

        // The panel's height is captured now; after a 0.01 s delay the panel slides from y = -1000
        // to y = -height over 0.25 s. Example: a height of 300 ends at y = -300.
        Vector2 _l_BottomButtonPlaneSize = _singleBottomPlane.GetComponent<RectTransform>().sizeDelta;
        _singleBottomPlane.transform.localPosition = new Vector3(0, -1000, 0);

        StartCoroutine(DelayTimeCallBack(0.01f, () => {

            Tweener _l_BottomButtonPlaneShowAnimation = _singleBottomPlane.transform.DOLocalMoveY(-_l_BottomButtonPlaneSize.y, 0.25f);
            _l_BottomButtonPlaneShowAnimation.SetEase(Ease.Linear);
        }));

        // The score panel's layout position is saved, the panel is moved up to y = 820, and it
        // tweens back to the saved y over 0.25 s. Its completion starts the medal animation.
        Vector3 _l_WinOrLostTitleOriginPos = _text_Score.transform.parent.localPosition;
        _text_Score.transform.parent.localPosition = new Vector3(0, 820, 0);

        Tweener _l_WinOrLostTitleShowAnimation = _text_Score.transform.parent.DOLocalMoveY(_l_WinOrLostTitleOriginPos.y, 0.25f);
        _l_WinOrLostTitleShowAnimation.SetEase(Ease.Linear);

        _l_WinOrLostTitleShowAnimation.OnComplete(() => {

            // Win path: after 0.1 s the medal appears at 4x scale and shrinks to 1 over 0.15 s.
            // Then the sparkle and the blinking loop start, and 0.2 s later the title.
            if(localSettlementInfo.isWin)
            {
                //  Win Animation 

                GameUtility.GetInstance().DelayTime(0.1f, () => {

                    _image_WinMedal.gameObject.SetActive(true);
                    AudioManager.instance.PlayEffect(SoundType.Sound_Win);

                    _image_WinMedal.transform.localScale = Vector3.one * 4;
                    Tweener _l_ScaleTween = _image_WinMedal.transform.DOScale(1, 0.15f);
                    _l_ScaleTween.SetEase(Ease.OutBack);
                    _l_ScaleTween.OnComplete(() => {

                        _blingSingleStarParticle.gameObject.SetActive(true);
                        _blingStarImg.gameObject.SetActive(true);

                        // Started by name, matching how `BlingMedalImg` restarts itself.
                        StartCoroutine("BlingMedalImg");

                        StartCoroutine(DelayTimeCallBack(0.2f, () => {

                            SingleTitleAnimation(localSettlementInfo.isWin);
                        }));
                    });
                }, false);
            }
            else
            {
                //  Lose Animation

                _image_LoseMedal.gameObject.SetActive(true);
                // Lose path: the medal scales up from zero. The heart tween plays, and at two
                // thirds of its duration the spent-heart tip and its text tween appear. The title
                // follows once the text tween's duration has passed.
                _image_LoseMedal.transform.localScale = Vector3.zero;

                Tweener _l_ScaleTween = _image_LoseMedal.transform.DOScale(1, 0.15f);
                _l_ScaleTween.SetEase(Ease.OutBack);
                _l_ScaleTween.OnComplete(() => {

                    _loseHeartAnimation.DORestart(false);

                    StartCoroutine(DelayTimeCallBack(_loseHeartAnimation.duration * 2f / 3, () => {

                        _spentHeartTips.gameObject.SetActive(true);

                        _loseHeartTextAnimation.DORestart(false);

                        StartCoroutine(DelayTimeCallBack(_loseHeartTextAnimation.duration, () => {

                            SingleTitleAnimation(false);

                        }));
                    }));
                });

                // The lose sound plays as soon as the medal begins to scale, while the win sound
                // waits until the medal appears.
                AudioManager.instance.PlayEffect(SoundType.Sound_Lose);
            }
        });
    }

    /// <summary>
    /// Subscribes while enabled and unsubscribes in `OnDisable` with the same name, types and
    /// handler, so each ad close reaches this window only while it is active.
    /// </summary>
    void OnEnable()
    {
        //接收id事件
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<bool, AdsEnum>("On_Event_Ads_WasBeClose", ShowAdsCallBack);
    }

    void OnDisable()
    {
        //接收id事件
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<bool, AdsEnum>("On_Event_Ads_WasBeClose", ShowAdsCallBack);

    }

    /// <summary>
    /// 广告关闭 回调
    /// </summary>
    /// <param name="isSuccess"></param>
    /// <param name="adsEnum"></param>
    void ShowAdsCallBack(bool isSuccess, AdsEnum adsEnum)
    {
        
        // Only rewarded-video closes matter here; interstitial closes are ignored. Any
        // unsuccessful close is reported as `Failed`.
        if(adsEnum == AdsEnum.RewardVideo)
        {
            if(isSuccess)
            {
                ShowRewardVideoResult(AdsState.Finished);
            }
            else
            {
                ShowRewardVideoResult(AdsState.Failed);
            }
        }
    }
    
    /// <summary>
    /// Leaves the Photon room only when a race manager instance exists, so it is harmless outside
    /// network play.
    /// </summary>
    void LeaveRoom()
    {
        if (PhotonRaceManager.instance != null)
        {
            PhotonRaceManager.instance.LeaveRoom();
        }
    }

    /// <summary>
    /// Shows the title container, then scales the win or lose text from 4x to 1 over 0.2 s. When
    /// that finishes, the buttons appear, and an interstitial is shown if ads exist and the level
    /// allows one.
    /// </summary>
    void SingleTitleAnimation(bool isWin)
    {
        _text_WinTitle.transform.parent.gameObject.SetActive(true);

        Transform _l_WinOrLostText = isWin ? _text_WinTitle.transform : _text_LoseTitle.transform;

        _l_WinOrLostText.transform.localScale = Vector3.one * 4;
        _l_WinOrLostText.gameObject.SetActive(true);
        Tweener _l_WinOrLostAnimation = _l_WinOrLostText.transform.DOScale(1, 0.2f);
        _l_WinOrLostAnimation.SetEase(Ease.Linear);

        _l_WinOrLostAnimation.OnComplete(() =>
        {
            ShowSingleBtn(isWin);

            if (AdsManager.instance != null && GamePlayData.Instance.GetSingleLevelIsShowAds())
            {
                AdsManager.instance.Show(AdsEnum.Interstitial);
            }
        });
    }

    /// <summary>
    /// Both buttons appear together; the shared next/continue button shows "Next" on a win and
    /// "Continue" on a loss.
    /// </summary>
    void ShowSingleBtn(bool isWin)
    {
        returnBtn.gameObject.SetActive(true);
        nextOrContinueBtn.gameObject.SetActive(true);

        _text_NextBtn.gameObject.SetActive(isWin);
        _text_ContinueBtn.gameObject.SetActive(!isWin);
    }


    /// <summary>
    /// Endless blink: every 0.8 s (a 0.3 s wait plus a 0.5 s fade) the overlay fades to the
    /// opposite alpha. Alpha below 0.1 fades up to 1, otherwise down to 0. Each finished fade
    /// starts the coroutine again.
    /// </summary>
    IEnumerator BlingMedalImg()
    {
        yield return new WaitForSeconds(0.3f);

        float target = _blingStarImg.color.a < 0.1f ? 1 : 0;
        Tweener doFade = _blingStarImg.DOFade(target, 0.5f);

        doFade.SetEase(Ease.Linear);

        doFade.OnComplete(() => {

            StartCoroutine("BlingMedalImg");
        });
    }

    #region Network Match Result

    /// <summary>
    /// Sets up the network result. It copies the reward pot, both players' info and the round
    /// scores from `GamePlayData`, shows the judge panel and resets the texts and round counter.
    /// Then it either replays the rounds or jumps straight to the reward.
    /// </summary>
    public void Init(bool isWin , bool isNetworkPlayerLeaved)
    {
        _isNetworkPlayerLeaveTheGame = isNetworkPlayerLeaved;

        _netTotalRewardNum = GamePlayData.Instance.netCurrentLevelCostNum * 2;

        _selfMatchInfo = GamePlayData.Instance.GetSelfMatchPlayerInfo();
        _netWorkMatchInfo = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo();

        _roundScoreDict = GamePlayData.Instance.roundScoreDict;

        _singleSettlement.gameObject.SetActive(false);
        _networkSettlement.gameObject.SetActive(true);

        _judgeSettlement.gameObject.SetActive(true);
        _realSettlement.gameObject.SetActive(false);

        //  初始化 UI

        _selfWinCoinNumTxt.text = "0";
        _networkWinCoinNumTxt.text = "0";
        _judgeTitleTxt.text = string.Empty;
        _roundNum = 0;
        // Must be set before `GetMatchBGSprite` at the end of this method and before the analytics
        // event in `DealRealSettlemet`.
        _matchSceneIndex = GamePlayData.Instance.currentClassicLevelInfo.index;

        // When the opponent has left, the round replay is skipped and the player is treated as the
        // winner straight away, and credited as such.
        if(isNetworkPlayerLeaved)
        {
            // Skipping the judge panel also skips `ShowJudgeResultAnimation`, so the reward and
            // play-time calls are made here instead.
            _judgeSettlement.gameObject.SetActive(false);
            _realSettlement.gameObject.SetActive(true);
            _isSelfWin = true;
            GamePlayData.Instance.BattleAddReward(_isSelfWin);
            GamePlayData.Instance.AddNetWorkPlayTime(_isSelfWin);
            DealRealSettlemet();

        }
        else
        {
            // Waits 0.3 s, then shows round index 0 without incrementing, since `_roundNum` was
            // just reset to 0.
            StartCoroutine(DelayTimeCallBack( 0.3f , ()=> {

                DealJudgeSettlement(false);
            }));
        }

        _matchBg.sprite = ResourceManager.GetInstance().GetMatchBGSprite(_matchSceneIndex);
    }

    /// <summary>
    /// Shows one round, or the final result when none remain. It reads the scores at key `_roundNum
    /// + 1` and decides Win/Lose/Draw, then updates the cups. It starts the cup animation, whose
    /// end calls this method again with the default `true`. Example: with three rounds stored,
    /// indexes 0, 1 and 2 are shown, and at index 3 the count check fails and the result is shown.
    /// </summary>
    void DealJudgeSettlement(bool isAddRoundNum = true)
    {
        if(isAddRoundNum)
        {
            _roundNum++;
        }

        SettlementMode _l_TheRoundSettlement = SettlementMode.Draw;

        // Stops when either the stored rounds or the available rows run out, whichever is smaller.
        if(_roundNum < _roundScoreDict.Count && _roundNum < _listRoundItemScore.Count )
        {
            if(_roundScoreDict.ContainsKey(_roundNum + 1))
            {
                List<int> _l_TheRoundScore = _roundScoreDict[_roundNum + 1];  

                int _l_OwnScore = _l_TheRoundScore[0];
                int _l_EnemyScore = _l_TheRoundScore[1];

                // From index 3 onward, which is the fourth round, the comparison is inverted: the
                // lower own score wins, a negative own score always loses and a negative enemy score
                // loses to a valid own one. Earlier rounds are
                // won by the higher score. Example: a fourth round of 40 vs 60 is a Win, while a
                // first round of 40 vs 60 is a Lose.
                if(_roundNum >= 3)
                {
                    if(_l_OwnScore < 0)
                    {
                        _l_TheRoundSettlement = SettlementMode.Lose;
                    }
                    else
                    {
                        _l_TheRoundSettlement = _l_OwnScore == _l_EnemyScore ? SettlementMode.Draw : _l_OwnScore < _l_EnemyScore || _l_EnemyScore < 0 ? SettlementMode.Win : SettlementMode.Lose;                    

                    }
                }
                else
                {
                   
                    _l_TheRoundSettlement = _l_OwnScore == _l_EnemyScore ? SettlementMode.Draw : _l_OwnScore > _l_EnemyScore ? SettlementMode.Win : SettlementMode.Lose;
                    
                }

                // A draw gives a cup to both sides.
                if (_l_TheRoundSettlement == SettlementMode.Win)
                {
                    selfCupNum++;
                }
                else if (_l_TheRoundSettlement == SettlementMode.Lose)
                {
                    netWorkCupNum++;
                }
                else
                { 
                    selfCupNum++;
                    netWorkCupNum++;
                }

                // A win or a loss animates only that side's cup. A draw animates both, with only
                // the self-side call marked to add the row and continue the chain.
                if(_l_TheRoundSettlement == SettlementMode.Win)
                {
                    SettlemntCupAnimation(_selfCupNumImg, selfCupNum, _l_OwnScore, _l_EnemyScore, _roundNum, _l_TheRoundSettlement);
                }
                else if(_l_TheRoundSettlement == SettlementMode.Lose)
                {
                    SettlemntCupAnimation(_networkCupNumImg, netWorkCupNum,  _l_OwnScore, _l_EnemyScore, _roundNum , _l_TheRoundSettlement);
                }else
                {
                    SettlemntCupAnimation(_selfCupNumImg, selfCupNum, _l_OwnScore, _l_EnemyScore, _roundNum , _l_TheRoundSettlement , true , true) ;
                    SettlemntCupAnimation(_networkCupNumImg, netWorkCupNum, _l_OwnScore, _l_EnemyScore, _roundNum, _l_TheRoundSettlement, true); 
                }         
            }
            else
            {  
                // 当前局数 没有分数  
                ShowJudgeResultAnimation();

                Debug.Log("DealJudgeSettlement         something maybe has problem ");
            }  
        }
        else
        {
            // 没有更多回合的分数 ，  直接展示结果 
            ShowJudgeResultAnimation();

        }
    }

    /// <summary>
    /// Decides the overall winner from the cup totals and records the reward and the play time. It
    /// scales the translated win or lose title from 8x to 1 over 0.15 s, plays the matching sound
    /// and, 1.8 s later, moves on to `DealRealSettlemet`.
    /// </summary>
    void ShowJudgeResultAnimation()
    {
        // The flag makes the reward, the play-time count and the title run only once per window.
        if (_isDoJudgeResultAnimation)
            return;

        _isDoJudgeResultAnimation = true;

        _isSelfWin = selfCupNum > netWorkCupNum;
        GamePlayData.Instance.BattleAddReward(_isSelfWin);   
        GamePlayData.Instance.AddNetWorkPlayTime(_isSelfWin);

        // Keys 32 and 33 must exist in the translation table and contain an entry for
        // `_gameLanguage`.
        _judgeTitleTxt.text = _isSelfWin ? _stringTranslateDic[32].strings[_gameLanguage] : _stringTranslateDic[33].strings[_gameLanguage];
        _judgeTitleTxt.rectTransform.localScale = Vector3.one * 8f;
        Tweener _l_ScaleTween = _judgeTitleTxt.rectTransform.DOScale(1, 0.15f);
        _l_ScaleTween.SetEase(Ease.Linear);
        _l_ScaleTween.SetLoops(1);
        _l_ScaleTween.OnComplete(() => {

            AudioManager.instance.PlayEffect(_isSelfWin ? SoundType.Sound_Win : SoundType.Sound_Lose);

            StartCoroutine(DelayTimeCallBack(1.8f, () => {

                DealRealSettlemet();
            }));
        });
    }

    //  回合结果动画
    void SettlemntCupAnimation(Image targetDoScale, int cupNum , int selfScore, int networkScore , int roundNum, SettlementMode mode , bool isDraw = false , bool isFromSelfWhileDraw = false )
    {
        // The cup's parent grows to 1.4 over 0.1 s. Then its child at index 1 (a star effect)
        // shows, and 0.1 s later the image jumps to 2x with the new count sprite and shrinks to 1
        // over 0.3 s. After that the star hides, the parent shrinks back to 1, and 0.6 s later the
        // next round is handled.
        Tweener _l_ScaleTween = targetDoScale.transform.parent.DOScale(1.4f, 0.1f);
        _l_ScaleTween.SetEase(Ease.Linear);
        _l_ScaleTween.OnComplete(() => {

            // Depends on the cup image's parent having the star effect as its second child.
            Transform _l_StarParticle = targetDoScale.transform.parent.GetChild(1);
            _l_StarParticle.gameObject.SetActive(true);

            StartCoroutine(DelayTimeCallBack( 0.1f , ()=> {

                targetDoScale.transform.transform.localScale = Vector3.one * 2f;
                targetDoScale.sprite = ResourceManager.GetInstance().GetSettlementRoundNumSprite(cupNum);
                Tweener _l_ScaleTweenScoreNum = targetDoScale.transform.DOScale(1, 0.3f);
                _l_ScaleTweenScoreNum.SetEase(Ease.Linear);
                _l_ScaleTweenScoreNum.OnComplete(() => {

                    _l_StarParticle.gameObject.SetActive(false);

                    Tweener _l_Float = targetDoScale.transform.parent.DOScale(1, 0.3f);
                    _l_Float.SetEase(Ease.Linear);

                    // Each finished cup animation moves on to the next round by calling
                    // DealJudgeSettlement with its default, which increments _roundNum. Of a
                    // draw's two animations only the self-side one does, so one chain goes on.
                    if (!isDraw || isFromSelfWhileDraw) StartCoroutine(DelayTimeCallBack(0.6f, () =>
                    {
                        DealJudgeSettlement();
                    }));
                });
            }));
        });
           
        // The round's row is filled as soon as the animation starts, not when it ends. In a draw
        // only the self-side call does this, so the row is initialised once.
        if(isDraw && isFromSelfWhileDraw || !isDraw)
        {
            _listRoundItemScore[roundNum].gameObject.SetActive(true);
            _listRoundItemScore[roundNum].Init(selfScore, networkScore, mode, roundNum);
        }
    }

    /// <summary>
    /// Guard for `DealRealSettlemet`, which can be reached from both the opponent-left path and the
    /// judge result.
    /// </summary>
    bool _isDoWinAnimation = false;

    /// <summary>
    /// Shows the players and animates the reward. It fills in the names, heads and countries, puts
    /// the full pot in the gray text and lights the winner's coin particle. At 0.5 s it starts the
    /// count in `Update` and spills the coin heap. At 1.9 s it raises the table and enables the
    /// double-reward button. At 2.5 s it may show an interstitial, then hides the heap and shows
    /// leave and replay.
    /// </summary>
    void DealRealSettlemet()
    {
        if (_isDoWinAnimation)
            return;

        _isDoWinAnimation = true;

        _judgeSettlement.gameObject.SetActive(false);
        _realSettlement.gameObject.SetActive(true);

        // Chosen before the count starts because `Update` writes the running player total into
        // this text every frame.
        _winnerTxt = _isSelfWin ? _selfWinCoinNumTxt : _networkWinCoinNumTxt;

        if(_isSelfWin)
        {
            // The event name distinguishes an AI opponent from a real one and carries the match
            // scene index.
            PlayFabManager.instance.WritePlayerEvent(_netWorkMatchInfo.isAI ? Analytics.matchAiSuccess + "_" + _matchSceneIndex : Analytics.matchNetworkSuccess + "_" + _matchSceneIndex);
        }

        _selfHeadRawImg.sprite = _selfMatchInfo.headSprite;
        _selfPlayerName.text = _selfMatchInfo.playerName;
        _selfPlayerCountryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(_selfMatchInfo.countryCode);

        _networkHeadRawImg.sprite = _netWorkMatchInfo.headSprite;
        _networkPlayerCourntryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(_netWorkMatchInfo.countryCode);
        _networkPlayerName.text = _netWorkMatchInfo.playerName;

        _totalWinCoinNumTxt_Gray.text = _netTotalRewardNum.ToString();

        _selfWinCoinParticle.gameObject.SetActive(_isSelfWin);
        _networkWinCoinParticle.gameObject.SetActive(!_isSelfWin);

        StartCoroutine(DelayTimeCallBack( 0.5f , () => {

            AudioManager.instance.PlayEffect( SoundType.Sound_Coin);

            DealTotalRewardTxtFontSize();

            // Starting these two fields switches on the per-frame count in `Update`.
            _totalCoinChangeNum = _netTotalRewardNum;
            _isStartCoinNumChanged = true;

            _goldCoinHeap.gameObject.SetActive(true);
            _goldCoinHeap.OutCoinHeap();

            StartCoroutine(DelayTimeCallBack(1.4f ,()=> {

                Tweener _l_MatchTabPlaneUpTween = _matchTabPlane.transform.DOLocalMove(_matchTabPlane.transform.localPosition + new Vector3(0, 100, 0) , 0.3f);
                _l_MatchTabPlaneUpTween.SetEase(Ease.Linear);
                _l_MatchTabPlaneUpTween.OnComplete(()=> {

                    // The listener is added here, once per window thanks to the
                    // `_isDoWinAnimation` guard, so the bonus is only clickable after the table
                    // has moved.
                    EventTriggerListener.OnClickAddListener(_doubleRewardBtn, OnClickWatchVideoBtn, true);

                    _doubleRewardBtn.gameObject.SetActive(true);

                });

            }));

            StartCoroutine(DelayTimeCallBack(2, () => {

                if(AdsManager.instance != null && GamePlayData.Instance.IsCanShowInternalVideo())
                {
                    AdsManager.instance.Show(AdsEnum.Interstitial);
                }


                _goldCoinHeap.gameObject.SetActive(false);

                _networkLeaveBtn.gameObject.SetActive(true);
                _networkReplayBtn.gameObject.SetActive(true);

            }));

        }));
    }

    /// <summary>
    /// Waits the given seconds and then runs the callback if there is one. Like any coroutine it
    /// stops, and the callback is lost, if this object is deactivated or destroyed first.
    /// </summary>
    IEnumerator DelayTimeCallBack( float waitTime , System.Action callBack)
    {
        yield return new WaitForSeconds(waitTime);

        if(callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Only requests the video and logs the event; the outcome arrives later through the ad-close
    /// event handled by `ShowAdsCallBack`.
    /// </summary>
    void OnClickWatchVideoBtn()
    {
        if(AdsManager.instance != null)
        {
            AdsManager.instance.Show(AdsEnum.RewardVideo);
            PlayFabManager.instance.WritePlayerEvent(Analytics.watchRewardVideoAds + "_Settle");

        }
    }

    /// <summary>
    /// A finished video adds 500 coins and opens the reward panel showing that amount. Every other
    /// state opens a message dialog built from translation keys 3 and 4, with an empty confirm
    /// action. The window is pushed first and then fetched from the window manager to be
    /// initialised.
    /// </summary>
    void ShowRewardVideoResult(AdsState state)
    {
        
        switch (state)
        {
            case AdsState.Finished:
                {
                    PlayFabManager.instance.WritePlayerEvent(Analytics.watchVideoAdsSuccess + "_Settle");

                    GamePlayData.Instance.AddCoinNum(500);

                    UIGameController.GetInstance().Push(UIType.RecieveRewardPlane);
                    UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(500, ShopBeSoldType.Coin, null, true);
                }
                break;
            
            case AdsState.NotDownLoad:
            case AdsState.Skipped:
            case AdsState.Failed:
            case AdsState.Wrong:
                {
                    UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
                    UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(
                    () => {
                    }, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[4].strings[_gameLanguage], true);
                }
                break;
        }

    }

    /// <summary>
    /// Gives the white text the gray text's size and anchored position so the counting number sits
    /// exactly over the static one.
    /// </summary>
    void DealTotalRewardTxtFontSize()
    {
        _totalWinCoinNumTxt_White.gameObject.SetActive(true);
        _totalWinCoinNumTxt_White.rectTransform.sizeDelta = _totalWinCoinNumTxt_Gray.rectTransform.sizeDelta;
        _totalWinCoinNumTxt_White.rectTransform.anchoredPosition = _totalWinCoinNumTxt_Gray.rectTransform.anchoredPosition;
    }

    #endregion

    /// <summary>
    /// Picks the medal from the score against the silver and gold targets, and stores the matching
    /// `recordType` as a side effect. The bronze target is not compared, so any win below silver
    /// gets bronze. Example: targets [100, 200, 300] and a score of 250 give "SilverMedal"; a score
    /// of 300 gives "GoldMedal".
    /// </summary>
    string GetWinMedalName()
    {
        string _l_MedalName = "BronzeMedal";

        int _l_OwnScore = localSettlementInfo.getScore;
        int _l_GoldScore = localSettlementInfo.localGameLevelInfo.eachStarTargetScore[2];
        int _l_SilverScore = localSettlementInfo.localGameLevelInfo.eachStarTargetScore[1];

        if(_l_OwnScore < _l_SilverScore)
        {
            _l_MedalName = "BronzeMedal";
            localSettlementInfo.localGameLevelInfo.recordType = SingleLevelRecordType.Bronze;
        }else if(_l_OwnScore >= _l_SilverScore && _l_OwnScore < _l_GoldScore)
        {
            _l_MedalName = "SilverMedal";
            localSettlementInfo.localGameLevelInfo.recordType = SingleLevelRecordType.Silver;
        }else if(_l_OwnScore >= _l_GoldScore)
        {
            _l_MedalName = "GoldMedal";
            localSettlementInfo.localGameLevelInfo.recordType = SingleLevelRecordType.Gold;
        }

        return _l_MedalName;
    }

    //  金币数目变化
    float _totalCoinChangeNum = 0;    //    总金币的 变化数
    float _playerChangeCoinNum = 0;   //    玩家所得的 变化数

    bool _isStartCoinNumChanged = false;

    float _totalCoinVelocity = 0;
    float _playerCoinVelocity = 0;

    Text _winnerTxt;

    /// <summary>
    /// Counts the coin texts only while `_isStartCoinNumChanged` is set, which `DealRealSettlemet`
    /// does 0.5 s into its animation.
    /// </summary>
    void Update()
    {
        if(_isStartCoinNumChanged)
        {
            // Both values ease over roughly 0.2 s: the total moves toward 0 and the player's count
            // moves toward _netTotalRewardNum. The _totalCoinVelocity and _playerCoinVelocity fields
            // carry the SmoothDamp velocity between frames.
            _totalCoinChangeNum = Mathf.SmoothDamp( _totalCoinChangeNum , 0 , ref _totalCoinVelocity , 0.2f);
            _playerChangeCoinNum = Mathf.SmoothDamp( _playerChangeCoinNum , _netTotalRewardNum , ref _playerCoinVelocity , 0.2f);

            // Once the total drops to 15 or less, both values snap to their ends and the count
            // stops. Example: with a pot of 500 the total reads 0 and the winner's text reads
            // "500". The final total uses "#,##0" because "###,###" formats zero as an empty
            // string.
            if(_totalCoinChangeNum <= 15 )
            {
                _totalCoinChangeNum = 0 ;
                _isStartCoinNumChanged = false;

                _playerChangeCoinNum = _netTotalRewardNum;

                _totalWinCoinNumTxt_White.text = ((int)_totalCoinChangeNum).ToString("#,##0");
                _winnerTxt.text = ((int)_playerChangeCoinNum).ToString("###,###");
            }
            else
            {
                _totalWinCoinNumTxt_White.text = ((int)_totalCoinChangeNum).ToString("###,###");
                _winnerTxt.text = ((int)_playerChangeCoinNum).ToString("###,###");
            }
        }
    }

}
