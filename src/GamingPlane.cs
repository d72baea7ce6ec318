/*
 * Runs the in-match heads-up display of a shooting game. Awake finds every child widget once, and
 * the game mode decides whether the single-player or network layout is shown; the game flow then
 * calls public methods to update wind, score, distance, turn, countdown and face displays. Round
 * settlement runs as a chain: UpdateVictoryTimes stores a completion callback,
 * RoundResultAnimation picks Win, Draw or Lose and animates the result panel, UpdateWinCup flies
 * cup icons, and CanStartNext hides the panel and runs the stored callback. Timing comes from
 * DOTween tweens plus coroutines and Invoke delays, so deactivating the object stops the coroutine
 * steps of a chain. Button handlers spend props, open other windows or leave the match.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Window behaviour for the gameplay screen; the static Instance points to whichever copy ran Awake
/// last.
/// </summary>
public class GamingPlane : UIBaseWindow
{
    WindPowerTips _winPowerTips;
    /// <summary>
    /// Total length of the miss-tip sequence; DoMissTips overwrites it and DelayTime splits it into
    /// two equal waits.
    /// </summary>
    float delayTime = 1.2f;
    DOTweenAnimation _missTips;
    public static GamingPlane Instance = null;
    /// <summary>
    /// Upper slot for a prop button, taken in Awake from the no-wind button before
    /// UpdatePropBtnState moves anything.
    /// </summary>
    Vector2 _upVector2Position = new Vector2();
    Vector2 _downVector2Position = new Vector2();
    /// <summary>
    /// Action run at the end of the DelayTime coroutine; DoMissTips sets it to hide the miss tip.
    /// </summary>
    System.Action _callBack;
    //text
    Text _windPowerTxt;

    //img
    Image _winDirectionImg;
    ScorePoint _scorePoint;
    Transform _HideThingWhileShooting;

    //button
    Button _quitGameBtn;
    Button _bigBtn;
    Button _noWindBtn;
    Button _equipBtn;
    Button _talkBtn;
    Button _closeShowFaceBtn;

    LocalSniperTop _localSniperTop;
    NetWorkSniperTop _networkSniperTop;

    LocalGameLevelInfo _currentLocalInfo;

    GameObject _networkSniperShow;
    GameObject _localSniperShow;
    GameObject _faceShowPlane;
    [HideInInspector]
    public int colorValue = 190;
    Image _wrongActionTips;


    TurnTips _turnTips;
    Image _selfWinCupTips;
    Image _networkWinCupTips;
    /// <summary>
    /// Start positions of the cup icons, captured in Awake; WinnerCupAnimation resets the cup to
    /// the self cup's saved position before each flight.
    /// </summary>
    Vector2 _selfCupTipOldPosition = Vector2.zero;
    Vector2 _networkCupTipOldPosition = Vector2.zero;
    Image _timeOutTips;

    /// <summary>
    /// Endless fade loop of the time-out tip; ShowTimeOutTips kills it before making a new one and
    /// HideTimeOutTips only pauses it.
    /// </summary>
    Tweener _timeOutTipsTweener; 
    GameObject _roundResult;

    public InputField inputField;
    /// <summary>
    /// Set by UpdateVictoryTimes and invoked by CanStartNext once the round result display
    /// finishes.
    /// </summary>
    System.Action _roundCompleteCallBack;

    BattleRoundShow _battleRoundShow;

    /// <summary>
    /// Localised strings keyed by integer id, each indexed by language; lookups here use ids 21,
    /// 22, 27, 30 and 31, and a missing id throws KeyNotFoundException.
    /// </summary>
    Dictionary<int, StringTranslate> _stringTranslateDic;
    GameLanguage _gameLanguage;

    /// <summary>
    /// Result of the latest settlement; the tween and coroutine callbacks read this field when they
    /// run, not when they are created.
    /// </summary>
    SettlementMode mode;

    /// <summary>
    /// Guard flags: _isShowTimeOutTips stays true until three seconds after a hide, so show
    /// requests in that window are ignored, and _isActionHideTimeOutTips blocks repeated hides
    /// until the next show.
    /// </summary>
    bool _isShowTimeOutTips;
    bool _isActionHideTimeOutTips;


    /// <summary>
    /// Tweens of the wrong-action tip, kept so a new tap can kill the previous pulse and fade.
    /// </summary>
    Tweener _doWrongActionScaleTweener;
    Tweener _doWrongActionAlphaTweener;

    /// <summary>
    /// Looks up each widget by child name once; later code dereferences these results directly, so
    /// the hierarchy must contain every name used here.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        _winPowerTips = GameUtility.FindDeepChild<WindPowerTips>(gameObject, "WindPowerTips");
        _missTips = GameUtility.FindDeepChild<DOTweenAnimation>(gameObject, "MissTips");
        _windPowerTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_WindPower");
        _winDirectionImg = GameUtility.FindDeepChild<Image>(gameObject, "windPowerArrow");
        _scorePoint = GameUtility.FindDeepChild<ScorePoint>(gameObject, "ScorePoint");
        _HideThingWhileShooting = GameUtility.FindDeepChild(gameObject, "HideThingWhileShooting");
        _quitGameBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Leave");
        _bigBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Big");
        _noWindBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_NoWind");
        _equipBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Equip");
        _talkBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Talk");
        _closeShowFaceBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_CloseShowFace");

        // Captured before UpdatePropBtnState moves either button, so these hold the layout
        // positions.
        _upVector2Position = _noWindBtn.GetComponent<RectTransform>().anchoredPosition;
        _downVector2Position = _bigBtn.GetComponent<RectTransform>().anchoredPosition;

        _localSniperTop = GameUtility.FindDeepChild<LocalSniperTop>(gameObject, "LocalSniperTop");
        _networkSniperTop = GameUtility.FindDeepChild<NetWorkSniperTop>(gameObject, "NetWorkSniperTop");

        // FindDeepChild without a type argument is used as a Transform here, hence the
        // .gameObject.
        _networkSniperShow = GameUtility.FindDeepChild(gameObject, "NetworkSniperShow").gameObject;
        _localSniperShow = GameUtility.FindDeepChild(gameObject, "LocalSniperShow").gameObject;
        _faceShowPlane = GameUtility.FindDeepChild(gameObject, "FaceShowPlane").gameObject;

        _turnTips = GameUtility.FindDeepChild<TurnTips>(gameObject, "TurnTips");
        _selfWinCupTips = GameUtility.FindDeepChild<Image>(gameObject, "Image_SelfCup");
        _networkWinCupTips = GameUtility.FindDeepChild<Image>(gameObject, "Image_NetworkCup");

        _timeOutTips = GameUtility.FindDeepChild<Image>(gameObject, "TimeOutTips");

        _roundResult = GameUtility.FindDeepChild(gameObject, "RoundResult").gameObject;

        _battleRoundShow = GameUtility.FindDeepChild<BattleRoundShow>(gameObject, "BattleRoundShow");

        _wrongActionTips = GameUtility.FindDeepChild<Image>(gameObject, "ImageWrongAction");

        // Panels and tips that only appear during play start hidden.
        _roundResult.gameObject.SetActive(false);
        _selfWinCupTips.gameObject.SetActive(false);
        _networkWinCupTips.gameObject.SetActive(false);
        //BattleRoundShow
        _battleRoundShow.gameObject.SetActive(false);
        //ImageWrongAction
        _wrongActionTips.gameObject.SetActive(false);

        inputField = GameUtility.FindDeepChild<InputField>(gameObject, "InputField");
        // The listener fires on every edit, so colorValue tracks the field as typed.
        inputField.onValueChanged.AddListener((string content) =>
        {
            if (int.TryParse(content, out int value)) colorValue = value;
        });

        _timeOutTips.gameObject.SetActive(false);
        _missTips.gameObject.SetActive(false);

        // Closing the face plane also makes the talk button visible.
        FaceShowPlaneState(false);

        // The mode is read once at wake time; a later mode change does not rearrange the layout.
        DealGameModeUI();

        // anchoredPosition is unaffected by the objects being inactive, so these are the editor
        // positions.
        _networkCupTipOldPosition = _networkWinCupTips.rectTransform.anchoredPosition;
        _selfCupTipOldPosition = _selfWinCupTips.rectTransform.anchoredPosition;

        EventTriggerListener.OnClickAddListener(_quitGameBtn, OnClickQuitGameBtn);
        EventTriggerListener.OnClickAddListener(_bigBtn, OnClickBigBtn);
        EventTriggerListener.OnClickAddListener(_noWindBtn, OnClickNoWindBtn);
        EventTriggerListener.OnClickAddListener(_equipBtn, OnClickEquipBtn);
        EventTriggerListener.OnClickAddListener(_talkBtn, () =>
        {
            FaceShowPlaneState(true);
        });
        EventTriggerListener.OnClickAddListener(_closeShowFaceBtn, () =>
        {
            FaceShowPlaneState(false);
        });

    }

    /// <summary>
    /// Translations and language are refreshed on each enable; the time-out event listener lives
    /// only between OnEnable and OnDisable.
    /// </summary>
    private void OnEnable()
    {
        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<bool>("On_Player_time_out_tips", ShowOrHideTimeOutTips);
    }


    private void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<bool>("On_Player_time_out_tips", ShowOrHideTimeOutTips);
    }

    /// <summary>
    /// 根据游戏模式处理UI
    /// </summary>
    void DealGameModeUI()
    {
        // Modes other than Single and NetWorkFight leave all four objects as they were.
        switch (GamePlayData.Instance.GetGameMode())
        {
            case GameMode.Single:
                _localSniperTop.gameObject.SetActive(true);
                _networkSniperTop.gameObject.SetActive(false);
                _localSniperShow.gameObject.SetActive(true);
                _networkSniperShow.gameObject.SetActive(false);
                break;
            case GameMode.NetWorkFight:
                _localSniperTop.gameObject.SetActive(false);
                _networkSniperTop.gameObject.SetActive(true);
                _localSniperShow.gameObject.SetActive(false);
                _networkSniperShow.gameObject.SetActive(true);
                // Also hides the face plane and shows the talk button for the network layout.
                FaceShowPlaneState(false);
                break;
        }
    }

    /// <summary>
    /// 设置本地游戏数据
    /// </summary>
    /// <param name="info"></param>
    public void SetLocalInfo(LocalGameLevelInfo info)
    {
        // Must be set before UpdatePropBtnState, which reads the level's first distance and wind
        // values.
        _currentLocalInfo = info;
        _localSniperTop.Init(_currentLocalInfo);
        UpdatePropBtnState();
    }

    /// <summary>
    /// 切换回合数更新分数
    /// </summary>
    public void UpdateScore(int hittedNum, bool isSelf = false, bool isOverTime = false)
    {
        // Single mode updates the local header only; network mode passes isSelf but always false
        // as the third argument, so isOverTime only reaches the score point.
        switch (GamePlayData.Instance.GetGameMode())
        {
            case GameMode.Single:
                _localSniperTop.UpdateScore(hittedNum);
                break;
            case GameMode.NetWorkFight:
                _networkSniperTop.UpdateScore(hittedNum, isSelf, false);
                // The face reaction is only triggered when the opponent is flagged as AI.
                if (GameManager.Instance.networkPlayer.isAI)
                {
                    _networkSniperTop.AIFaceShow(isSelf, hittedNum);
                }

                break;
        }
        _scorePoint.gameObject.SetActive(true);
        _scorePoint.SetScore(hittedNum, isOverTime);
    }


    /// <summary>
    /// 更新点到圆中心的距离
    /// </summary>
    /// <param name="distance"></param>
    public void UpdateDistance(float distance)
    {
        Debug.LogError("distacne    " + distance);
        _scorePoint.gameObject.SetActive(true);
        _scorePoint.SetDistance(distance);
    }


    /// <summary>
    /// 更新回合获胜次数
    /// </summary>
    public void UpdateVictoryTimes(System.Action callBack)
    {
        // In the BattleRound state the round is settled by distance to the target centre instead
        // of by score.
        _roundCompleteCallBack = callBack;
        if (GameManager.Instance.CurrentGameState == GameState.BattleRound)
        {
            RoundResultAnimation(_networkSniperTop.selfPlayerPoint, _networkSniperTop.networkPlayerPoint,
                true,
                GameManager.Instance.selfToTargetMiddleCircleDistance,
                GameManager.Instance.networkToTargetMiddleCircleDistance);
        }
        else
        {
            RoundResultAnimation(_networkSniperTop.selfPlayerPoint, _networkSniperTop.networkPlayerPoint);
        }
    }

    public void RoundResultAnimation(int selfScore, int netWorkScore, bool isLastRound = false,
        float selfDistance = 0f, float networkDistacne = 0f)
    {
        // A last-round distance of 0.8 becomes "0.80 cm" and a negative one "-" plus " cm";
        // otherwise the score is printed, e.g. "3".
        string selfContent = isLastRound ? (selfDistance < 0 ? "-" : selfDistance.ToString("f2")) + " cm" : selfScore + string.Empty;
        string networkContent = isLastRound ? (networkDistacne < 0 ? "-" : networkDistacne.ToString("f2")) + " cm" : netWorkScore + string.Empty;
        _roundResult.gameObject.SetActive(true);
        // Collapsing X to zero lets the DOScaleX below widen the panel from nothing over 0.2
        // seconds.
        _roundResult.transform.localScale = new Vector3(0, 1, 0);
        if (isLastRound)
        {
            // A negative own distance always loses, whatever the network distance.
            if (selfDistance < 0)
            {
                mode = SettlementMode.Lose;
            }
            else
            {
                // The smaller distance to the centre wins. A network distance greater than our own
                // counts as a win, as does a negative (invalid) one, so 0.80 against 1.25 gives Lose.
                mode = selfDistance == networkDistacne ? SettlementMode.Draw : networkDistacne > selfDistance || networkDistacne < 0 ? SettlementMode.Win : SettlementMode.Lose;
            }
            // Distances are stored as ints scaled by 10000 and truncated, so 0.8 becomes 8000 and
            // -1 becomes -10000.
            GamePlayData.Instance.AddSettlementRoundScore((int)(selfDistance * 10000), (int)(networkDistacne * 10000));
        }
        else
        {
            GamePlayData.Instance.AddSettlementRoundScore(selfScore, netWorkScore);
            // Higher score wins, e.g. 3 against 5 gives Lose and 4 against 4 gives Draw.
            mode = selfScore == netWorkScore ? SettlementMode.Draw : selfScore > netWorkScore ? SettlementMode.Win : SettlementMode.Lose;
        }

        _roundResult.transform.Find("Text_Result").GetComponent<Text>().text = mode == SettlementMode.Draw ? "Draw" : mode == SettlementMode.Win ? "You Win" : "You Lose";

        Text selfScoreTxt = _roundResult.transform.Find("Text_SelfScore").GetComponent<Text>();
        Text networkScoreTxt = _roundResult.transform.Find("Text_NetworkScore").GetComponent<Text>();
        Text roundTxt = _roundResult.transform.Find("Text_RoundNum").GetComponent<Text>();

        // Id 30 labels the last round; id 31 is a format string filled with the current round
        // number.
        roundTxt.text = isLastRound ? _stringTranslateDic[30].strings[_gameLanguage] : string.Format(_stringTranslateDic[31].strings[_gameLanguage], GamePlayData.Instance.roundNum);

        // The panel is reused between rounds, so highlight colours from the previous round are
        // reset first.
        selfScoreTxt.color = Color.white;
        networkScoreTxt.color = Color.white;
        // Scores are written only after the panel has finished widening.
        _roundResult.transform.DOScaleX(1, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            AudioManager.instance.PlayEffect(SoundType.Sound_MedalTake);
            selfScoreTxt.text = selfContent;
            networkScoreTxt.text = networkContent;
            if (mode == SettlementMode.Win)
            {
                selfScoreTxt.color = Color.yellow;
                // Pulses the winner's text between scale 1 and 2 every 0.1 seconds without end;
                // the 0.4 second callback kills it and restores scale and colour.
                var txtDoSclae = selfScoreTxt.rectTransform.DOScale(2, 0.1f).SetLoops(-1, LoopType.Yoyo);
                StartCoroutine(DelayTimeCallBack(0.4f, () =>
                {
                    selfScoreTxt.transform.localScale = Vector3.one;
                    selfScoreTxt.color = Color.white;
                    txtDoSclae.Kill();
                    UpdateWinCup(mode);
                }));
            }
            else if (mode == SettlementMode.Lose)
            {
                networkScoreTxt.color = Color.yellow;
                var txtDoSclae = networkScoreTxt.rectTransform.DOScale(2, 0.1f).SetLoops(-1, LoopType.Yoyo);
                StartCoroutine(DelayTimeCallBack(0.4f, () =>
                {
                    networkScoreTxt.transform.localScale = Vector3.one;
                    networkScoreTxt.color = Color.white;
                    txtDoSclae.Kill();
                    UpdateWinCup(mode);
                }));
            }
            else
            {
                // A draw has no pulse and waits 1.5 seconds before the cups.
                StartCoroutine(DelayTimeCallBack(1.5f, () =>
                {
                    UpdateWinCup(mode);
                }));
            }
        });

    }

    /// <summary>
    /// In BattleRound no cup is awarded and the round ends after two seconds. Otherwise Win flies
    /// the self cup, Lose the network cup, and Draw flies both in turn; the first draw update
    /// passes a null callback and true, so only the second flight calls CanStartNext.
    /// </summary>
    void UpdateWinCup(SettlementMode mode)
    {
        if (GameManager.Instance.CurrentGameState == GameState.BattleRound)
        {
            StartCoroutine(DelayTimeCallBack(2f, () =>
            {
                CanStartNext();
            }));

        }
        else
        {
            if (mode == SettlementMode.Win)
            {
                WinnerCupAnimation(_selfWinCupTips, new Vector3(70, 250), () =>
                {
                    _networkSniperTop.UpdateVictoryTimes(mode, CanStartNext);
                });
            }
            else if (mode == SettlementMode.Lose)
            {
                WinnerCupAnimation(_networkWinCupTips, new Vector3(-70, 250), () =>
                {
                    _networkSniperTop.UpdateVictoryTimes(mode, CanStartNext);
                });
            }
            else
            {
                WinnerCupAnimation(_selfWinCupTips, new Vector3(70, 250), () =>
                {
                    _networkSniperTop.UpdateVictoryTimes(mode, null, true);
                    WinnerCupAnimation(_networkWinCupTips, new Vector3(-70, 250), () =>
                    {
                        _networkSniperTop.UpdateVictoryTimes(mode, CanStartNext);
                    });
                });

            }
        }

    }

    /// <summary>
    /// Hides the result panel and runs the stored callback; the callback is not cleared, so another
    /// call runs it again.
    /// </summary>
    public void CanStartNext()
    {
        _roundResult.gameObject.SetActive(false);
        if (_roundCompleteCallBack != null)
        {
            _roundCompleteCallBack();
        }
    }
    /// <summary>
    /// Timeline: scale 0 to 1.3 in 0.2 seconds, then to 0.9; at 0.8 seconds an elastic grow to 1.5
    /// over 0.25 seconds; then a 0.3 second move while shrinking to 0.5. The cup is hidden and the
    /// callback runs when the move completes, about 1.35 seconds in.
    /// </summary>
    void WinnerCupAnimation(Image targetCup, Vector3 targetMovePosition, System.Action callBack = null)
    {
        targetCup.rectTransform.anchoredPosition = _selfCupTipOldPosition;
        targetCup.rectTransform.localScale = Vector3.zero;
        targetCup.rectTransform.localEulerAngles = Vector3.zero;
        targetCup.gameObject.SetActive(true);
        targetCup.transform.localScale = Vector3.zero;
        targetCup.rectTransform.DOScale(1.3f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            targetCup.rectTransform.DOScale(0.9f, 0.2f).SetEase(Ease.Linear);
        });
        StartCoroutine(DelayTimeCallBack(0.8f, () =>
        {
            targetCup.rectTransform.localEulerAngles = new Vector3(0, 0, 0);
            var tweener = targetCup.rectTransform.DOScale(1.5f, 0.25f).SetEase(Ease.OutElastic);
            StartCoroutine(DelayTimeCallBack(tweener.Duration(), () =>
            {
                float duationTime = 0.3f;
                // Only the sign of targetMovePosition.x is used: negative targets the network
                // player's next cup slot, otherwise the self slot.
                Vector3 currentV3Position = targetMovePosition.x < 0 ? _networkSniperTop.GetNetWorkNextCupPosition() : _networkSniperTop.GetSelfNextCupPosition();
                // DOMove works in world space, matching the positions returned by the header.
                targetCup.rectTransform.DOMove(currentV3Position, duationTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    targetCup.gameObject.SetActive(false);
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
                targetCup.rectTransform.DOScale(Vector3.one * 0.5f, duationTime).SetEase(Ease.Linear);
            }));

        }));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a zero timeScale holds the callback back.
    /// </summary>
    IEnumerator DelayTimeCallBack(float waitTime, System.Action callBack)
    {
        yield return new WaitForSeconds(waitTime);
        if (callBack != null)
        {
            callBack();
        }
    }

    public void UpdateFaceShow(FaceShowType faceShowType, bool isSelf)
    {
        _networkSniperTop.ShowFace(isSelf, faceShowType);
    }


    /// <summary>
    /// 更新倒计时，网路模式的时候执行
    /// </summary>
    /// <param name="value"></param>
    public void UpdateTimeReducingDownFillAmount(float value)
    {
        if (GamePlayData.Instance.GetGameMode() == GameMode.NetWorkFight)
        {
            _networkSniperTop.UpdateTimeReducingDownFillAmount(value);
        }
    }



    /// <summary>
    /// Chooses which prop button to show from the first level entry: far (over 30) and windy picks
    /// either at random, near and windy shows no-wind, far and calm shows enlarge, near and calm
    /// shows neither. For example distance 20 with wind 3 gives state 1.
    /// </summary>
    void UpdatePropBtnState()
    {
        int state = 0;
        if (_currentLocalInfo.targetDistance[0] > 30 && _currentLocalInfo.windPower[0] > 0)
        {
            // A float roll over 50 picks the no-wind prop, so each is chosen about half the time.
            state = UnityEngine.Random.Range(0f, 100f) > 50 ? 1 : 2;
        }
        else if (_currentLocalInfo.targetDistance[0] <= 30 && _currentLocalInfo.windPower[0] > 0)
        {
            state = 1;
        }
        else if (_currentLocalInfo.targetDistance[0] > 30 && _currentLocalInfo.windPower[0] <= 0)
        {
            state = 2;
        }
        // The shown button is moved into the upper slot, so only one prop sits there at a time.
        _bigBtn.gameObject.SetActive(state == 2);
        if (state == 2)//将按钮位置改变
        {
            _bigBtn.GetComponent<RectTransform>().anchoredPosition = _upVector2Position;
        }
        _noWindBtn.gameObject.SetActive(state == 1);
        if (state == 1)//将按钮位置改变
        {
            _noWindBtn.GetComponent<RectTransform>().anchoredPosition = _upVector2Position;
        }
    }

    /// <summary>
    /// 更新风力信息
    /// </summary>
    public void WindPowerUpdate(bool isDoAnimation = true)
    {
        //场景打开后都要显示标志信息
        _winPowerTips.gameObject.SetActive(true);
        // Animation plays only when wind is positive and requested; isDoAnimation false clears the
        // tips, while zero wind with animation requested leaves them as they are.
        if (GameManager.Instance.windPower2UI > 0 && isDoAnimation)//播放从右往左的动画
        {
            _winPowerTips.StartAnimation(false);
        }
        else if (!isDoAnimation)
        {
            _winPowerTips.Clear();
        }

        // Wind is shown with one decimal and a smaller rich-text unit, e.g. 3.5 becomes "3.5"
        // followed by the unit.
        _windPowerTxt.text = GameManager.Instance.windPower2UI.ToString("f1") + "<size=23>ms</size> ";
        // The arrow is rotated about Z by the wind angle in degrees.
        _winDirectionImg.rectTransform.localEulerAngles = new Vector3(0, 0, GameManager.Instance.windPowerAngle);
    }

    /// <summary>
    /// 射击时候隐藏道具
    /// </summary>
    public void ShowGamingRacePropItem(bool isShow)
    {
        // Closing the face plane first re-shows the talk button, and the next line then hides it
        // again unless the network layout is active.
        FaceShowPlaneState(false);
        _HideThingWhileShooting.gameObject.SetActive(isShow);
        _talkBtn.gameObject.SetActive(_networkSniperShow.gameObject.activeSelf);
    }

    public void ShowTurnTips(bool isSelf)
    {
        _turnTips.gameObject.SetActive(true);
        _turnTips.SetPlayer(isSelf);
    }

    /// <summary>
    /// 展示错过tips
    /// </summary>
    public void DoMissTips()
    {
        // Stopping by string only affects coroutines started by string, which is why DelayTime is
        // started that way; a new miss restarts the sequence.
        StopCoroutine("DelayTime");
        _callBack = () =>
        {
            _missTips.gameObject.SetActive(false);
        };
        _missTips.gameObject.SetActive(true);
        _missTips.DORestart();
        // With a 0.5 second tween the sequence lasts 1.7 seconds: the miss sound at 0.85 and the
        // hide at 1.7.
        delayTime = 1.2f + _missTips.duration;
        StartCoroutine("DelayTime");
    }


    IEnumerator DelayTime()
    {
        yield return new WaitForSeconds(delayTime / 2);
        AudioManager.instance.PlayEffect(SoundType.Sound_MissShoot);
        yield return new WaitForSeconds(delayTime / 2);
        if (_callBack != null)
        {

            _callBack();
        }
    }

    /// <summary>
    /// Opens a confirmation dialog; the action passed to it logs the quit, leaves the network room
    /// or spends a red heart in single mode, and loads the lobby. Title uses id 21, body id 22 for
    /// single and 27 otherwise.
    /// </summary>
    private void OnClickQuitGameBtn()
    {
        UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
        UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() =>
        {
            if (GamePlayData.Instance.GetGameMode() == GameMode.NetWorkFight)
            {
                PlayFabManager.instance.WritePlayerEvent(Analytics.matchMiddleQuit);
                PhotonRaceManager.instance.LeaveRoom();
            }
            else if (GamePlayData.Instance.GetGameMode() == GameMode.Single)
            {
                GamePlayData.Instance.SpentRedHeart();
                PlayFabManager.instance.WritePlayerEvent(Analytics.singleMiddleQuit);
            }
            LoadScenesManager.Instance.LoadScene("Lobby");
        }, _stringTranslateDic[21].strings[_gameLanguage], (GamePlayData.Instance.GetGameMode() == GameMode.Single) ? _stringTranslateDic[22].strings[_gameLanguage] : _stringTranslateDic[27].strings[_gameLanguage], false);
    }

    /// <summary>
    /// Does nothing once the enlarge prop is used or when none are owned; the count is decremented
    /// here after the prop is applied.
    /// </summary>
    private void OnClickBigBtn()
    {
        if (!FireGameManager.GetInstance().isUsedBigProp)
        {
            if (GamePlayData.Instance.EnlargePropNum > 0)
            {
                FireGameManager.GetInstance().UseBigProp();
                GamePlayData.Instance.EnlargePropNum -= 1;
                PlayFabManager.instance.WritePlayerEvent(Analytics.useProp + "_Enlarge");
            }
        }
    }


    /// <summary>
    /// The no-wind prop is only usable while wind is positive, and plays the wind tip's removal
    /// animation.
    /// </summary>
    private void OnClickNoWindBtn()
    {
        if (!FireGameManager.GetInstance().isUsedNoWindProp && GameManager.Instance.windPower2UI > 0)
        {
            if (GamePlayData.Instance.NoWindPropNum > 0)
            {
                FireGameManager.GetInstance().UseNoWindProp();
                _winPowerTips.StartAnimation(true);
                GamePlayData.Instance.NoWindPropNum -= 1;
                PlayFabManager.instance.WritePlayerEvent(Analytics.useProp + "_NoWind");
            }
        }
    }

    public Text positonx;
    public Text positony;
    private void OnClickEquipBtn()
    {

        // Pushes the package window and then configures it, so the window must exist by the time
        // GetWindow is called.
        UIGameController.GetInstance().Push(UIType.Package);
        UIWindowManager.GetInstance().GetWindow(UIType.Package).GetComponent<Package>().WithQuitBtnPackage();
        UIWindowManager.GetInstance().GetWindow(UIType.Package).GetComponent<Package>().UpdatePackageItemType(PackageItemType.Weapon);
    }

    /// <summary>
    /// 表情框状态
    /// </summary>
    /// <param name="isShow"></param>
    public void FaceShowPlaneState(bool isShow)
    {
        _faceShowPlane.gameObject.SetActive(isShow);
        _talkBtn.gameObject.SetActive(!isShow);

    }

    /// <summary>
    /// Shows the battle countdown and passes the callback on to it.
    /// </summary>
    public void BattleTips(System.Action callBack)
    {
        _battleRoundShow.gameObject.SetActive(true);
        _battleRoundShow.CountDown(callBack);
    }

    /// <summary>
    /// 显示或者隐藏提示
    /// </summary>
    /// <param name="isShow"></param>
    void ShowOrHideTimeOutTips(bool isShow)
    {
        if (isShow)
        {
            ShowTimeOutTips();
        }
        else
        {
            HideTimeOutTips();
        }
    }

    /// <summary>
    /// 显示倒计时提示
    /// </summary>
    void ShowTimeOutTips()
    {
        // Fades alpha from 1 to 0.4 and back every 0.7 seconds until hidden.
        if (_isShowTimeOutTips)
        {
            return;
        }
        _isShowTimeOutTips = true;
        _isActionHideTimeOutTips = false;
        _timeOutTips.gameObject.SetActive(true);
        // The old fade loop is killed before a new one is made, so two loops never drive the
        // same alpha and none piles up.
        if (_timeOutTipsTweener != null)
            _timeOutTipsTweener.Kill();
        _timeOutTips.color = new Color(1, 1, 1, 1);

        _timeOutTipsTweener = _timeOutTips.DOFade(0.4f, 0.7f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// 隐藏倒计时提示
    /// </summary>
    void HideTimeOutTips()
    {
        // Pausing keeps the tween so the next show can kill it before starting fresh.
        if (_isActionHideTimeOutTips)
        {
            return;
        }
        _isActionHideTimeOutTips = true;
        if (_timeOutTipsTweener !=null)
            _timeOutTipsTweener.Pause();
        _timeOutTips.gameObject.SetActive(false);

        // Three-second cooldown before another show is accepted.
        StartCoroutine(DelayTimeCallBack(3f, () =>
        {
            _isShowTimeOutTips = false;
        }));
    }


    /// <summary>
    /// 显示错误点击提示
    /// </summary>
    public void ShowWrongActionTips(Vector2 position)
    {
        CancelInvoke("WrongTipsAlphaAnimation");
        if (_doWrongActionScaleTweener != null)
            _doWrongActionScaleTweener.Kill();
        if (_doWrongActionAlphaTweener != null)
            _doWrongActionAlphaTweener.Kill();
        //ImageWrongAction
        AudioManager.instance.PlayEffect(SoundType.Sound_WrongAction);
        _wrongActionTips.gameObject.SetActive(true);
        _wrongActionTips.color = new Color(1, 1, 1, 1);
        _wrongActionTips.rectTransform.localScale = Vector3.one * 0.8f;
        _wrongActionTips.rectTransform.anchoredPosition = position - new Vector2(Screen.width / 2, Screen.height / 2);
        _doWrongActionScaleTweener = _wrongActionTips.rectTransform.DOScale(1f, 0.15f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        // Pulse runs for 0.75 seconds before fading; the CancelInvoke and kills above restart this
        // timing on every new tap.
        Invoke("WrongTipsAlphaAnimation", 0.75f);
    }
    /// <summary>
    /// Stops the pulse, fades out over 0.3 seconds and then hides the tip.
    /// </summary>
    void WrongTipsAlphaAnimation()
    {
        _doWrongActionScaleTweener.Kill();
        _doWrongActionAlphaTweener = _wrongActionTips.DOFade(0, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            _wrongActionTips.gameObject.SetActive(false);
            _doWrongActionScaleTweener.Kill();

        });
    }
    private void Update()
    {
    }

    public void SetPositions(float x)
    {

    }

    public void SetPositioys(float y)
    {

    }
}
