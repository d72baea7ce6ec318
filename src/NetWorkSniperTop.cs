/*
 * Runs the top bar of a two-player match: names, head images, countries, distance, the current
 * round score, a countdown fill and a row of cup icons for each side. Awake collects the cup
 * images under SelfCupParent and EnemyCupParent, hides them and sorts each list by object name.
 * UpdateVictoryTimes puts a no-cup tip on the loser's slot and animates the winner's cup. When
 * that animation finishes, UpdateVictiry clears both round scores through UpdateScore.
 * selfPlayerIndex and networkPlayerIndex are shared by the settlement, animation and
 * next-cup-position methods, and several paths fall back to index 2, the third cup. The bar also
 * shows face popups, including delayed random ones in response to hits.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;

public class NetWorkSniperTop : MonoBehaviour {
    private Image _selfHeadImg;          //自己的头像
    private Text _selfNameTxt;              //自己的名字
    private Text _nowScoreVsTxt;            //分数 比，格式 2：1
    private Image _selfCountryImg;          //自己的国家
    private Image _enemyHeadImg;            //对手的头像
    private Image _timeReducingDownImg;   //减少时间的背景

    
    private Image _networkPlayerCountryImg; //网路的玩家的国家

    private Text _enemyNameTxt;             //对手的名字
    private Text _distanceTxt;              //距离
    
    /// <summary>
    /// Awake appends the found cups to these lists, so any entries assigned in the inspector stay
    /// and are sorted along with them.
    /// </summary>
    [SerializeField]
    private List<Image> _selfPlayerWinCupTips = new List<Image>();  //奖杯提示
    [SerializeField]
    private List<Image> _networkPlayerWinCupTips = new List<Image>();  //奖杯提示
    

    /// <summary>
    /// Running score for the current round; UpdateScore sets it back to zero when a new round
    /// starts.
    /// </summary>
    public int selfPlayerPoint;  //分数比
    public int networkPlayerPoint;  //分数比

    private int roundNum; //总共有多少轮
    private GameObject _networkPlayerShowFace;
    private GameObject _selfPlayerShowFace;

    /// <summary>
    /// Next cup slot for each side. Both UpdateVictoryTimes and the DoAnimation methods move it
    /// forward.
    /// </summary>
    private int selfPlayerIndex;
    private int networkPlayerIndex;

    private Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _gameLanguage;

    void Awake() {
        _selfHeadImg = GameUtility.FindDeepChild<Image>(base.gameObject, "RawImage_SelfHead");
        _selfNameTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_SelfName");
        _nowScoreVsTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_PlayerScore");
        // FindDeepChild returns a Transform here, so its gameObject is taken.
        _networkPlayerShowFace = GameUtility.FindDeepChild(base.gameObject, "EnemyImageFace").gameObject;
        _selfPlayerShowFace = GameUtility.FindDeepChild(base.gameObject, "SelfImageFace").gameObject;
        _enemyHeadImg = GameUtility.FindDeepChild<Image>(base.gameObject, "RawImage_EnemyHead");
        _selfCountryImg = GameUtility.FindDeepChild<Image>(base.gameObject, "Image_SelfCountry");
        _enemyNameTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_EnemyName");
        _networkPlayerCountryImg = GameUtility.FindDeepChild<Image>(base.gameObject, "Image_NetworkCountry");
        _timeReducingDownImg = GameUtility.FindDeepChild<Image>(base.gameObject, "Image_TimeReducingDown");
        // Face popups stay hidden until ShowFace turns them on.
        _networkPlayerShowFace.gameObject.SetActive(false);
        _selfPlayerShowFace.gameObject.SetActive(false);
        
        _distanceTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_Distance");
       

        Transform selfPlayerCupParent = GameUtility.FindDeepChild(base.gameObject, "SelfCupParent");
        foreach (Transform tran in selfPlayerCupParent) {
            // Each slot holds its cup Image as the first child. Only the Image is disabled, and
            // CupDoWinAnimation enables it again. The slot's parent also owns the Image_Light and
            // Image_WithOutCupTip objects that are looked up later.
            Image cupImage = tran.transform.GetChild(0).GetComponent<Image>();
            cupImage.enabled = false;
           _selfPlayerWinCupTips.Add(cupImage);
        }

        Transform networkCupParent = GameUtility.FindDeepChild(base.gameObject, "EnemyCupParent");
        foreach (Transform tran in networkCupParent) {
            Image cupImage = tran.transform.GetChild(0).GetComponent<Image>();
            cupImage.enabled = false;
            _networkPlayerWinCupTips.Add(cupImage);
        }

        // Index order follows string comparison of the names, so for example "Cup10" would come
        // before "Cup2".
        _networkPlayerWinCupTips.Sort((img1,img2) =>  {
            return img1.transform.name.CompareTo(img2.transform.name);
        });

        _selfPlayerWinCupTips.Sort((img1, img2) => {
            return img1.transform.name.CompareTo(img2.transform.name);
        });

        // Uses the same spacing as the "a : b" text that UpdateScore writes later.
        _nowScoreVsTxt.text = "0 : 0";
        UpdateTimeReducingDownFillAmount(0);
    }

    void Start() {
        // Runs in Start rather than Awake because it reads _stringTranslateDic, which OnEnable
        // fills; Unity calls OnEnable before Start.
        InitNoChangeInfo();
    }

    void OnEnable(){
        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;
        // Registered on enable and removed on disable with the same method reference, so head
        // updates only apply while this bar is active.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Google_HeadLoad_Success_Other", LoadHeadImgSuccess);
    }

    void OnDisable(){
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Google_HeadLoad_Success_Other", LoadHeadImgSuccess);
    }


    /// <summary>
    /// Unlike InitNoChangeInfo, this needs both player infos to be non-null when the event arrives.
    /// </summary>
    private void LoadHeadImgSuccess(){
        _enemyHeadImg.sprite = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().headSprite;
        _selfHeadImg.sprite = GamePlayData.Instance.GetSelfMatchPlayerInfo().headSprite;
    }

    //只在这里初始化显示一次的玩家信息
    private void InitNoChangeInfo() {
        MatchPlayerInfo selfPlayerInfo = GamePlayData.Instance.GetSelfMatchPlayerInfo();
        // If an info is missing, that side keeps whatever the prefab shows.
        if (selfPlayerInfo != null) {
            _selfHeadImg.sprite = selfPlayerInfo.headSprite;
            _selfNameTxt.text = selfPlayerInfo.playerName;
            _selfCountryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(selfPlayerInfo.countryCode);
        }

        //o	需要与不同国家的玩家匹配（匹配首轮前同步玩家头像和国家信息）；
        MatchPlayerInfo networkPlayerInfo = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo();
        if (networkPlayerInfo != null) {
            _enemyHeadImg.sprite = networkPlayerInfo.headSprite;
            _enemyNameTxt.text = networkPlayerInfo.playerName;
            _networkPlayerCountryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(networkPlayerInfo.countryCode);
        }
        // Translation key 39, in the current language, is the prefix before the level distance;
        // the dictionary lookup throws if either is missing.
        _distanceTxt.text = _stringTranslateDic[39].strings[_gameLanguage] + GamePlayData.Instance.currentClassicLevelInfo.distance ;
        _nowScoreVsTxt.text = "0 : 0";
    }


    /// <summary>
    /// 更新胜利的次数
    /// </summary>
    public void UpdateVictoryTimes(SettlementMode roundMode, System.Action callBack = null,bool isSelf = false) {
        // Win: the opponent gets a no-cup tip, this player's cup animates, and both indices move
        // forward one. Lose is the mirror image. Draw animates and advances only the side chosen
        // by isSelf.
        switch (roundMode) {
            case SettlementMode.Win:
                // Capped so that settlements after the third reuse the third slot.
                int index = networkPlayerIndex > 2 ? 2 : networkPlayerIndex;
                ShowWithOutCup(_networkPlayerWinCupTips[index]);
                // SelfDoAnimation moves selfPlayerIndex forward itself; the opponent's index moves
                // forward just below.
                SelfDoAnimation(callBack);

                networkPlayerIndex++;
                break;
            case SettlementMode.Lose:
                int selfIndex = selfPlayerIndex > 2 ? 2 : selfPlayerIndex;
                ShowWithOutCup(_selfPlayerWinCupTips[selfIndex]);
                NetworkDoAnimation(callBack);

                selfPlayerIndex++;
                break;
            case SettlementMode.Draw:
                if(isSelf){
                    SelfDoAnimation(callBack);
                }else{
                    NetworkDoAnimation(callBack);
                }
                break;
        }
    }

    void SelfDoAnimation(System.Action callBack = null) {
        // When the index runs past the list, the third cup animates again, so each list needs at
        // least three cups.
        if (selfPlayerIndex < _selfPlayerWinCupTips.Count && _selfPlayerWinCupTips.Count > 0) {
            CupDoWinAnimation(_selfPlayerWinCupTips[selfPlayerIndex], callBack);
        } else {
            CupDoWinAnimation(_selfPlayerWinCupTips[2], callBack);
        }

        selfPlayerIndex++;
    }

    void NetworkDoAnimation(System.Action callBack = null) {
        if (networkPlayerIndex < _networkPlayerWinCupTips.Count && _networkPlayerWinCupTips.Count > 0) {
            CupDoWinAnimation(_networkPlayerWinCupTips[networkPlayerIndex], callBack);
        } else {
            CupDoWinAnimation(_networkPlayerWinCupTips[2], callBack);
        }

        networkPlayerIndex++;
    }

    private void ShowWithOutCup(Image image){
        // Looks up the tip by name among the cup's siblings and turns it on.
        image.transform.parent.Find("Image_WithOutCupTip").gameObject.SetActive(true);
    }

    /// <summary>
    /// 更新倒计时的进度
    /// </summary>
    /// <param name="value">Value.</param>
    public void UpdateTimeReducingDownFillAmount(float value) {
        // The countdown background fill, from 0 for empty to 1 for full.
        _timeReducingDownImg.fillAmount = value;
    }

    /// <summary>
    /// 获胜的奖杯动画
    /// </summary>
    private void CupDoWinAnimation(Image target, System.Action callBack) {
        // The cup appears at double size tilted to -30 degrees. It rocks to +30 and back every
        // 0.15 seconds until it is stopped at 0.6 seconds. Then it straightens, shrinks to normal
        // size over 0.15 seconds, runs the callback and resets the round scores.
        target.enabled = true;
        target.rectTransform.localEulerAngles = new Vector3(0, 0, -30);
        target.rectTransform.localScale = Vector3.one * 2;

        Tweener doShakeAni = target.rectTransform.DORotate(new Vector3(0, 0, 30), 0.15f);
        doShakeAni.SetEase(Ease.Linear);
        // A loop count of -1 repeats forever, which is why the delayed callback has to Kill this
        // tween.
        doShakeAni.SetLoops(-1, LoopType.Yoyo);
       
        StartCoroutine(DelayTimeCallBack(0.6f, () => {
            doShakeAni.Kill();
            target.rectTransform.localEulerAngles = new Vector3(0, 0, 0);
            Tweener tweener = target.rectTransform.DOScale(1, 0.15f);
            tweener.SetEase(Ease.Linear);
            tweener.OnComplete(()=>{
                if (callBack != null) {
                    callBack();
                }
                // Runs after callBack, so the callback still sees the finished round's scores.
                UpdateVictiry();
            });
        }));

        Image lightImg = target.transform.parent.Find("Image_Light").GetComponent<Image>();
        if (lightImg != null) {
            lightImg.enabled = true;
            lightImg.color = new Color(1, 1, 1, 0.6f);
            // The glow fades between 0.6 and 1 alpha every 0.3 seconds and is hidden at 0.9
            // seconds, about three half-cycles.
            Tweener lightingDo = lightImg.DOFade(1, 0.3f);
            lightingDo.SetEase(Ease.Linear);
            lightingDo.SetLoops(-1, LoopType.Yoyo);
            StartCoroutine(DelayTimeCallBack(0.9f, () => {
                lightImg.enabled = false;
                lightingDo.Kill();
            }));
        }
    }

    /// <summary>
    /// 更新分数
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="isSelfScore">If set to <c>true</c> is self score.</param>
    public void UpdateScore(int score, bool isSelfScore,bool isNewRound = false) {
        // A new-round call sets that side to zero and ignores the score. Otherwise the score is
        // added only while that side has shot fewer than three times. Example: 5 points, a score
        // of 3 and _selfShootTimes of 1 give 8.
        if (isSelfScore) {
            if (isNewRound) {//新的回合，把上一回合的分数置空
                selfPlayerPoint = 0;
            }
            if (GameManager.Instance._selfShootTimes < 3 && !isNewRound) {
                selfPlayerPoint += score;
            }
			// Both sides store the running round total.
			GamePlayData.Instance.SelfCurrentRoundScore = selfPlayerPoint;
            // Stores the raw shot score even when the three-shot limit stopped it from being
            // added.
            GamePlayData.Instance.SelfOneBulletShootScore = score;
        } else {
            if (isNewRound) {//新的回合，把上一回合的分数置空
                networkPlayerPoint = 0;
            }
            if (GameManager.Instance._networkPlayerShootTimes < 3 && !isNewRound) {
                networkPlayerPoint += score;
            }
			GamePlayData.Instance.OtherCurrentRoundScore = networkPlayerPoint;
        }
        // Example: 8 and 2 produce "8 : 2".
        _nowScoreVsTxt.text = string.Format("{0}:{1}", selfPlayerPoint + " ", " " + networkPlayerPoint);
        if (score > 0) {
            if (GameManager.Instance._hitTargetModelType == HitTagetModelType.Circle || GameManager.Instance._hitTargetModelType == HitTagetModelType.Human) {
                StartCoroutine(DelayTimeCallBack(1f, () => {
                    // The state is read after the one-second delay. In BattleRound a score of 9
                    // plays "Sound_Points_9_NoPoints"; otherwise it plays "Sound_Points_9".
                    AudioManager.instance.PlayEffect((GameManager.Instance.CurrentGameState != GameState.BattleRound) ? "Sound_Points_" + score : string.Format("Sound_Points_{0}_NoPoints", score));
                   
                }));
            }
           
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void UpdateVictiry() {
        // Score 0 with isNewRound zeroes both round totals, the stored GamePlayData values and the
        // self shot score, and redraws the text. No sound plays because the score is not positive.
        UpdateScore(0, false, true);
        UpdateScore(0, true, true);
    }


    /// <summary>
    /// 显示表情
    /// </summary>
    public void ShowFace(bool isSelf, FaceShowType face) {
        // The holder is activated before ShowFaceShop runs, and ShowFaceItem deactivates it again
        // after two seconds.
        if (isSelf) {
            _selfPlayerShowFace.gameObject.SetActive(true);
            _selfPlayerShowFace.GetComponentInChildren<ShowFaceItem>().ShowFaceShop(face);
        } else {
            _networkPlayerShowFace.gameObject.SetActive(true);
            _networkPlayerShowFace.GetComponentInChildren<ShowFaceItem>().ShowFaceShop(face);
        }
    }

    /// <summary>
    /// callBack may be null; in that case only the wait happens.
    /// </summary>
    IEnumerator DelayTimeCallBack(float waitTime, System.Action callBack) {
        yield return new WaitForSeconds(waitTime);
        if (callBack != null) {
            callBack();
        }
    }

    /// <summary>
    /// Ai显示表情
    /// </summary>
    /// <param name="isSelf">If set to <c>true</c> is self.</param>
    public void AIFaceShow(bool isSelf, int hittedNum) {
        // Waits a random 2 to 4 seconds before deciding. The int Random.Range(1, 100) gives 1 to
        // 99, so only 39 of 99 values pass the check against 60.
        float delay = Random.Range(2f, 4f);
        GameUtility.GetInstance().DelayTime(delay, () => {
            // Both tables show the face on the opponent side. isSelf picks the reaction: for 8
            // hits it is Embarrass when true and Smile when false. Counts of 1 to 3 show nothing.
            if (isSelf) {
                int threshold = Random.Range(1, 100);
                if (threshold > 60) {
                    if (hittedNum >= 10) {
                        ShowFace(false, FaceShowType.Angry);
                    } else if (hittedNum >= 7) {
                        ShowFace(false, FaceShowType.Embarrass);
                    } else if (hittedNum >= 4) {
                        ShowFace(false, FaceShowType.Sad);
                    } else if (hittedNum <= 0) {
                        ShowFace(false, FaceShowType.Laugh);
                    }
                }
            } else {
                int threshold = Random.Range(1, 100);
                if (threshold > 60) {
                    if (hittedNum >= 10) {
                        ShowFace(false, FaceShowType.Laugh);
                    } else if (hittedNum >= 7) {
                        ShowFace(false, FaceShowType.Smile);
                    } else if (hittedNum >= 4) {
                        ShowFace(false, FaceShowType.LadyKiller);
                    } else if (hittedNum <= 0) {
                        ShowFace(false, FaceShowType.Angry);
                    }
                }
            }
        }, false);
    }
    /// <summary>
    /// 获取自己下一个奖杯的位置
    /// </summary>
    /// <returns>The self next cup position.</returns>
    public Vector3 GetSelfNextCupPosition() {
        // Index 3 or more returns the third cup's position, so the list needs at least three
        // entries.
        if (selfPlayerIndex < 3)
        {
            return _selfPlayerWinCupTips[selfPlayerIndex].transform.position;

        }   
        else
        {
            return _selfPlayerWinCupTips[2].transform.position;
        }
    }
    /// <summary>
    /// 获取网路玩家下一个奖杯的位置
    /// </summary>
    /// <returns>The net work next cup position.</returns>
    public Vector3 GetNetWorkNextCupPosition() {
        // Capped the same way as the self side, falling back to the third cup.
        if (networkPlayerIndex < 3)
        {
            return _networkPlayerWinCupTips[networkPlayerIndex].transform.position;
        }else{
            return _networkPlayerWinCupTips[2].transform.position;
        }
    }

}
