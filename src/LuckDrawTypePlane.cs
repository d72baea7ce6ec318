/*
 * Runs an eight-slot prize wheel: it picks a weighted random prize, spins the item parent until it
 * lands on that slot, then passes the prize to LuckDrawResult. Wheel items are built once from a
 * prefab and paired with the info list chosen by _luckDrawType. A spin starts either straight from
 * the button or, for the low-spend type, only after the purchase-success event for that product.
 * Update drives the spin and its stop, and tweens and delayed coroutines carry it to the result.
 * Two self-rescheduling coroutines animate the line and point lights alongside the spin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class LuckDrawTypePlane : MonoBehaviour {
    /// <summary>
    /// Left and right light lists are walked by the same index, so each right list needs at least
    /// as many entries as its left partner.
    /// </summary>
    private List<Transform> _leftLineLightList = new List<Transform> ();
    private List<Transform> _righttLineLightList = new List<Transform> ();
    private List<Transform> _leftPointLightList = new List<Transform> ();
    private List<Transform> _rightPointLightList = new List<Transform> ();

    private Transform _dailyLuckDrawItemParent;
    private Transform _leftLineLightParent;
    private Transform _rightLineLightPartent;
    private Transform _leftPointLightTransform;
    private Transform _rightPointLightTransform;
    private Image _completeChooseImg;
    private Transform _particleTrans;
    private Transform _middleCircle;
    private Transform _bottomImg;
    private Button _startLuckDrawBtn;
    private LuckDrawResult _luckDrawResult;
    /// <summary>
    /// Public and read in Awake, so it must be set (for example in the Inspector) before the object
    /// first wakes; it picks both the info list and the click behaviour.
    /// </summary>
    public LuckDrawType _luckDrawType = LuckDrawType.DailyLuckDraw;
    private string _littleSentProductId; //小额LuckDrawProductId
    private bool _isStartLuckDraw = false;
    private float _middleValue;
    /// <summary>
    /// Overwritten by every spin with 45 times the winning index.
    /// </summary>
    private float _targetValue = -135;
    private float _maxRotateSpeed = 400;
    private float _minRotateSpeed = 250;
    public bool _isCanLuckDrawing = true;
    private bool _isLuckDrawing = false;
    private bool _isToTargetValue = false;
    /// <summary>
    /// SmoothDamp's running velocity; it carries over between spins.
    /// </summary>
    private float velocity = 1f;
    private float _rotateTime = 4;
    private int _targetIndex = -1;
    private LuckDrawInfo _luckDrawResultInfo;
    private bool _isInitItem = false;
    public bool isDailyLuckDrawPlane = false;

    private List<LuckDrawInfo> _luckDrawInfoList = new List<LuckDrawInfo>();
    private List<LuckDrawItem> _luckDrawItemList = new List<LuckDrawItem>();
    [SerializeField] private float _blingBlingItemTime = 0.2f;
    private float _blingItemTime = 0.4f;
    private int _blingIndex = 0;
    private int _bingHideTime = 0;
    private int _blingPointIndex = 0;
    private bool _isAllPointBling = false;
    private bool _isPointAllShow = false;
    /// <summary>
    /// Kept so the next ParticleShow can kill the endless pulse before starting a new one.
    /// </summary>
    private Tween _completeChooseTween;

    private void Awake () {
        _dailyLuckDrawItemParent = GameUtility.FindDeepChild (gameObject, "LuckDrawItemParent");
        _startLuckDrawBtn = GameUtility.FindDeepChild<Button> (gameObject, "Button_LuckDraw");
        _completeChooseImg = GameUtility.FindDeepChild<Image> (gameObject, "Image_Complete");
        _particleTrans = GameUtility.FindDeepChild (gameObject, "StarParticle");
        _middleCircle = GameUtility.FindDeepChild (gameObject, "Image_Title");
        _bottomImg = GameUtility.FindDeepChild (gameObject, "DrawMiddle");
        _leftLineLightParent = GameUtility.FindDeepChild (gameObject, "LeftLineLight");
        _rightLineLightPartent = GameUtility.FindDeepChild (gameObject, "RightLineLight");
        _luckDrawResult = GameUtility.FindDeepChild<LuckDrawResult> (gameObject, "LuckDrawResult");
        // Line lights start hidden; BlingItem turns them on in list order.
        foreach (Transform t in _leftLineLightParent) {
            _leftLineLightList.Add (t);
            t.gameObject.SetActive (false);
        }
        // Sorts by child name as plain strings, which sets the order the chase effect lights them
        // in.
        _leftLineLightList.Sort ((Transform t2, Transform t1) => { return t2.gameObject.name.CompareTo (t1.transform.name); });
        foreach (Transform t in _rightLineLightPartent) {
            _righttLineLightList.Add (t);
            t.gameObject.SetActive (false);
        }
        _righttLineLightList.Sort ((Transform t2, Transform t1) => { return t2.gameObject.name.CompareTo (t1.transform.name); });
        _leftPointLightTransform = GameUtility.FindDeepChild (gameObject, "LeftPointLight");
        _rightPointLightTransform = GameUtility.FindDeepChild (gameObject, "RightPointLight");
        foreach (Transform item in _leftPointLightTransform) {
            // Each point-light child holds the actual light as its first child, and only that
            // inner object is toggled.
            _leftPointLightList.Add (item.GetChild (0));
            item.GetChild (0).gameObject.SetActive (false);
        }
        foreach (Transform item in _rightPointLightTransform) {
            _rightPointLightList.Add (item.GetChild (0));
            item.GetChild (0).gameObject.SetActive (false);
        }
        switch (_luckDrawType) {
            case LuckDrawType.DailyLuckDraw:
                // Takes the shared list from GamePlayData by reference, so both objects see the
                // same entries.
                _luckDrawInfoList = GamePlayData.Instance._luckDrawDailyInfoList;
                break;
            case LuckDrawType.LowerSpentLuckDraw:
                _luckDrawInfoList = GamePlayData.Instance._luckDrawLowerSpentInfoList;
                break;
        }
        EventTriggerListener.OnClickAddListener (_startLuckDrawBtn, OnClickLuckDrawBtn);
    }

    public void Init (bool isShow = true) {
        // Activating first lets Awake fill the parent and info list before CreateItems and
        // InitDailyLuckDrawInfo use them. The flag stops a second Init from building a second set
        // of eight items.
        GameUtility.GetInstance ().DelayTime (0.02f, () => {
            gameObject.SetActive (true);
            if (!_isInitItem) {
                _isInitItem = true;
                CreateItems ();
                InitDailyLuckDrawInfo ();
            }
            gameObject.SetActive (isShow);
        });
    }

    private void OnEnable () {
        // Cached on each enable so the purchase handlers can ignore events for other products.
        _littleSentProductId = PurchaseManage.instance.LittleSpentLuckDrawProductID;
        OnEnableAnimation ();
        EventDispatcher.GetInstance ().GetEventManagerInstance.AddEventListener<string> ("On_GooglePlay_Purchase_Successed", OnMoneyPurchasedSuccess);
        EventDispatcher.GetInstance ().GetEventManagerInstance.AddEventListener<string> ("On_GooglePlay_Purchase_Failed", OnMoneyPurchaseFailed);
    }

    private void OnDisable () {
        // These chains were started by name, so they must be stopped by name.
        StopCoroutine ("BlingItemRepeatIme");
        StopCoroutine ("BlingPointLightItem");
        EventDispatcher.GetInstance ().GetEventManagerInstance.RemoveEventListener<string> ("On_GooglePlay_Purchase_Successed", OnMoneyPurchasedSuccess);
        EventDispatcher.GetInstance ().GetEventManagerInstance.RemoveEventListener<string> ("On_GooglePlay_Purchase_Failed", OnMoneyPurchaseFailed);
    }

    private void OnMoneyPurchasedSuccess (string productId) {
        // The low-spend spin starts here, not in the click handler, so a spin only runs once the
        // store reports success.
        if (productId == _littleSentProductId) {
            Debug.LogError ("OnMoneyPurchasedSuccess     " + productId);
            ToStartLuckDraw ();
            _startLuckDrawBtn.GetComponent<Image> ().material = ResourceManager.GetInstance ().GetGrayMaterial ();
            PlayFabManager.instance.WritePlayerEvent (Analytics.littleSpendLuckDraw); //添加一次小额转盘次数
        }
    }

    private void OnMoneyPurchaseFailed (string productId) {
        if (productId == _littleSentProductId) {
            Debug.LogError ("OnMoneyPurchaseFailed     " + productId);
            if (UIMainController.GetInstance () != null) {
                UIMainController.GetInstance ().HttpPush (UIType.CommonSecondLevelMenu);
                UIWindowManager.GetInstance ().GetWindow (UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu> ().Init (() => { return; }, "Failed", "Buy Failed!");
            }
        }
    }

    /// <summary>
    /// Resets the wheel for a fresh view: angle zero, no highlight or particles, and a button
    /// without the gray material.
    /// </summary>
    private void OnEnableAnimation () {
        StartCoroutine (DelayTimeCallBack (0.02f, () => { _luckDrawResult.OnEnabled (this); })); //从转盘界面跳回主界面需要刷新一下
        _isLuckDrawing = false;
        _startLuckDrawBtn.GetComponent<Image> ().material = null;
        _dailyLuckDrawItemParent.localEulerAngles = Vector3.zero;
        _particleTrans.gameObject.SetActive (false);
        _completeChooseImg.gameObject.SetActive (false);

        LineLightBlingBling ();
        PointLightEnable ();
        ImageAnimation ();
    }

    private void ImageAnimation () {
        // Title jumps to y 30, rises to 150 over 0.2 s, then settles at 110 over another 0.2 s.
        _middleCircle.transform.localPosition = new Vector3 (0, 30, 0);
        var tween = _middleCircle.DOLocalMoveY (150, 0.2f);
        tween.SetEase (Ease.Linear);
        tween.OnComplete (() => {
            var sTween = _middleCircle.DOLocalMoveY (110, 0.2f);
            sTween.SetEase (Ease.Linear);
        });

        // Bottom image stretches to 1.1 in Y and returns to 1, timed to match the title bounce.
        _bottomImg.transform.localScale = new Vector3 (1, 1, 1);
        var bottomTween = _bottomImg.transform.DOScaleY (1.1f, 0.2f);
        bottomTween.SetEase (Ease.Linear);
        bottomTween.OnComplete (() => {
            var secondBottomTween = _bottomImg.DOScaleY (1f, 0.2f);
            secondBottomTween.SetEase (Ease.Linear);
        });
    }
    private void InitDailyLuckDrawInfo () {
        int index = 0;
        // Pairs item i with info i; if the list is shorter than eight, the extra items are never
        // initialised.
        foreach (var item in _luckDrawItemList) {
            if (index < _luckDrawInfoList.Count) {
                item.Init (_luckDrawInfoList[index], index, _luckDrawType);
                index++;
            }
        }
    }

    private void LuckDrawTargetValue () {
        _isToTargetValue = true;
    }

    private void ToStartLuckDraw () {
        // Each spin starts slow at 50 degrees per second, and Update eases it toward
        // _maxRotateSpeed.
        _middleValue = 50;
        _targetIndex = GetLuckDrawInfoByRandom (_luckDrawInfoList);
        Debug.Log ("   _targetIndex   " + _targetIndex);
        // Keeps the index inside the list when the draw returns a position past its end.
        if (_targetIndex >= _luckDrawInfoList.Count) {
            _targetIndex = _luckDrawInfoList.Count - 1;
        }
        _luckDrawResultInfo = _luckDrawInfoList[_targetIndex];
        // CreateItems placed item i at -45*i, so turning the parent by 45*i brings the winner to
        // item 0's resting angle. Index 3 gives 135.
        _targetValue = 45 * _targetIndex;
        Debug.Log ("   _targetValue   " + _targetValue);
        _targetValue = TargetValueBeyond360 (_targetValue);

        _isStartLuckDraw = true;
        // _isLuckDrawing blocks further clicks until OnRecieveReward clears it.
        _isLuckDrawing = true;
        StartAllBling ();
        StartCoroutine (DelayTimeCallBack (_rotateTime, LuckDrawTargetValue));
        LuckDrawPlane.instacne.SetQuitBtnState (false);
        AudioManager.instance.PlayEffect (SoundType.Sound_LuckDraw);
    }
    private void OnComplete () {
        // Clearing _targetIndex marks that no spin is in progress.
        Debug.Log ("   _randomLdi   " + _luckDrawResultInfo.num);
        _targetIndex = -1;
        ParticleShow ();
    }

    private void ParticleShow () {
        _completeChooseImg.gameObject.SetActive (true);
        // Alpha drops by 1, which makes the image transparent. The fade then pulses between clear
        // and opaque until the next spin's pulse replaces it.
        _completeChooseImg.color += new Color (0, 0, 0, -1f);
        _particleTrans.gameObject.SetActive (true);
        if (_completeChooseTween != null) {
            _completeChooseTween.Kill ();
        }
        var tween = _completeChooseImg.DOFade (1, 0.2f);
        _completeChooseTween = tween;
        tween.SetEase (Ease.Linear);
        tween.SetLoops (-1, LoopType.Yoyo);

        // One second after the highlight starts, the particles hide and the prize goes to
        // LuckDrawResult. Its callback re-enables quitting and returns the point lights to the
        // single chase.
        StartCoroutine (DelayTimeCallBack (1, () => {
            _particleTrans.gameObject.SetActive (false);
            _luckDrawResult.Init (_luckDrawResultInfo, () => {
                LuckDrawPlane.instacne.SetQuitBtnState (true);
                StopAllPointLightBling ();
            });
            // Cleared after the hand-off; the next spin sets it again.
            _luckDrawResultInfo = null;
        }));
    }

    /// <summary>
    /// Called once the prize is collected, this hides the highlight and allows the next spin. On
    /// the daily plane the button stays gray.
    /// </summary>
    public void OnRecieveReward () {
        _completeChooseImg.gameObject.SetActive (false);
        _isLuckDrawing = false;
        if (!isDailyLuckDrawPlane) {
            _startLuckDrawBtn.GetComponent<Image> ().material = null;
        }
    }

    private void CompleteEffect () {
        _completeChooseImg.gameObject.SetActive (true);
    }

    public void OnClickLuckDrawBtn () {
        if (!_isLuckDrawing && _isCanLuckDrawing) {
            // The low-spend type only opens the purchase here; OnMoneyPurchasedSuccess starts the
            // spin and grays the button.
            if (_luckDrawType == LuckDrawType.LowerSpentLuckDraw) {
                PurchaseManage.instance.BuyProduct (_littleSentProductId);
            } else {
                ToStartLuckDraw ();
                _startLuckDrawBtn.GetComponent<Image> ().material = ResourceManager.GetInstance ().GetGrayMaterial ();
            }
            if (isDailyLuckDrawPlane) {
                if (GameUtility.GetNowTimeHourIsOver6ColockCanLuckDraw ()) {
                    //保存相对UTC时间十二点时将数据刷新
                    ArchiveData.GetInstance ().SetLuckDrawServerCoinConvertDate ();
                }
                _luckDrawResult.VideoDailyStartDraw ();
            }
        }
    }

    /// <summary>
    /// Nothing in this class sets _isCanLuckDrawing back to true.
    /// </summary>
    public void SetCannotLuck () {
        _isCanLuckDrawing = false;
        _startLuckDrawBtn.GetComponent<Image> ().material = ResourceManager.GetInstance ().GetGrayMaterial ();
    }

    void Update () {
        if (_isStartLuckDraw) {
            // With smooth time 0.5 s, speed climbs from 50 toward 400 degrees per second in
            // roughly a second or two.
            _middleValue = Mathf.SmoothDamp (_middleValue, _maxRotateSpeed, ref velocity, 0.5f);
            // Vector3.forward raises the angle, so the wheel comes up to each target from below, as
            // the stop window and the snap past the target expect.
            _dailyLuckDrawItemParent.transform.Rotate (Vector3.forward * Time.deltaTime * _middleValue);
        }
        if (_isToTargetValue) {
            // The stop check only starts 4 seconds (_rotateTime) into a spin. It fires when the
            // angle falls between 15 and 5 degrees below the target. For index 2 the target is 90,
            // so the window is 75 to 85. For target 0 the second clause gives the window 345 to 355.
            if ((_dailyLuckDrawItemParent.localEulerAngles.z > _targetValue - 15 && _dailyLuckDrawItemParent.transform.localEulerAngles.z < _targetValue - 5) || (_targetValue == 0 && 360 - _dailyLuckDrawItemParent.transform.localEulerAngles.z > 5 && 360 - _dailyLuckDrawItemParent.transform.localEulerAngles.z < 15)) {
                // Stopping the free spin hands the wheel over to the tweened snap.
                _isStartLuckDraw = false;
                _isToTargetValue = false;
                _middleValue = _maxRotateSpeed;
                DOSnapAnimation ();
            }
        }
    }

    /// <summary>
    /// Aims 10 degrees past the target. With Incremental loops, each 0.1 s loop adds that rotation
    /// again, so the wheel keeps turning for 0.3 s. Kill(false) then halts it without completing,
    /// and a 0.1 s tween settles it on the target before OnComplete runs.
    /// </summary>
    private void DOSnapAnimation () {
        float offsetValue = _targetValue + 10;
        var rotate = _dailyLuckDrawItemParent.DOLocalRotate (new Vector3 (0, 0, offsetValue), 0.1f);
        rotate.SetEase (Ease.Linear);
        rotate.SetLoops (-1, LoopType.Incremental);
        StartCoroutine (DelayTimeCallBack (0.3f, () => {
            rotate.Kill (false);
            var tween = _dailyLuckDrawItemParent.DOLocalRotate (new Vector3 (0, 0, _targetValue), 0.1f);
            tween.SetEase (Ease.Linear);
            tween.OnComplete (() => {
                OnComplete ();
            });
        }));
    }

    /// <summary>
    /// General delay helper, used for the timed steps of the spin and the result.
    /// </summary>
    IEnumerator DelayTimeCallBack (float time, Action callBack) {
        yield return new WaitForSeconds (time);
        callBack ();
    }

    /// <summary>
    /// Restarts the chase from scratch: all line lights off and counters at zero.
    /// </summary>
    private void LineLightBlingBling () {
        StopCoroutine ("BlingItemRepeatIme");
        _leftLineLightList.ForEach ((Transform item) => { item.gameObject.SetActive (false); });
        _righttLineLightList.ForEach ((Transform item) => { item.gameObject.SetActive (false); });
        _blingIndex = 0;
        _bingHideTime = 0;
        StartCoroutine ("BlingItemRepeatIme");
    }
    /// <summary>
    /// Each 0.2 s tick lights one more pair, then all lights flash. Even offsets hide them and
    /// count a hide; odd offsets show them. With 3 pairs, ticks 0 to 2 light pairs, 3 hides, 4
    /// shows, and so on until tick 9 is the fourth hide. That resets the counters and the chase
    /// begins again.
    /// </summary>
    private void BlingItem () {
        bool isReset = false;
        if (_blingIndex < _leftLineLightList.Count) {
            _leftLineLightList[_blingIndex].gameObject.SetActive (true);
            _righttLineLightList[_blingIndex].gameObject.SetActive (true);
        } else {
            var isHide = (_blingIndex - _leftLineLightList.Count) % 2 == 0;
            _bingHideTime = isHide ? _bingHideTime + 1 : _bingHideTime;
            _leftLineLightList.ForEach ((Transform item) => { item.gameObject.SetActive (!isHide); });
            _righttLineLightList.ForEach ((Transform item) => { item.gameObject.SetActive (!isHide); });
            isReset = _bingHideTime == 4;
        }
        _blingIndex++;
        if (isReset) {
            _blingIndex = 0;
            _bingHideTime = 0;
        }
        // Each tick schedules the next by name, so one StopCoroutine by name ends the whole chain.
        StartCoroutine ("BlingItemRepeatIme");
    }
    IEnumerator BlingItemRepeatIme () {
        yield return new WaitForSeconds (_blingBlingItemTime);
        BlingItem ();
    }

    private void PointLightEnable () {
        StopCoroutine ("BlingPointLightItem");
        _leftPointLightList.ForEach ((Transform item) => { item.gameObject.SetActive (false); });
        _rightPointLightList.ForEach ((Transform item) => { item.gameObject.SetActive (false); });
        _blingPointIndex = 0;
        _isAllPointBling = false;
        StartCoroutine ("BlingPointLightItem");
    }

    /// <summary>
    /// While the flag is set each tick toggles every point light together; _isPointAllShow true
    /// makes the first tick turn them all on.
    /// </summary>
    private void StartAllBling () {
        _isAllPointBling = true;
        _isPointAllShow = true;
    }

    private void StopAllPointLightBling () {
        _isAllPointBling = false;
    }
    private void BlingPointItem () {
        /**全闪**/
        if (_isAllPointBling) {
            _leftPointLightList.ForEach ((Transform item) => { item.gameObject.SetActive (_isPointAllShow); });
            _rightPointLightList.ForEach ((Transform item) => { item.gameObject.SetActive (_isPointAllShow); });
            _isPointAllShow = !_isPointAllShow;
        } else {
            /**单闪**/
            if (_blingPointIndex <= _leftPointLightList.Count) {
                for (int i = 0; i < _leftPointLightList.Count; i++) {
                    var isShow = _blingPointIndex == i;
                    _leftPointLightList[i].gameObject.SetActive (isShow);
                    _rightPointLightList[i].gameObject.SetActive (isShow);
                }
            } else {
                // Past the walk, even and odd lights swap on each 0.4 s tick. With 4 lights, index
                // 5 lights the odd ones and index 6 the even ones.
                var isShow = _blingPointIndex % 2 == 0;
                for (int i = 0; i < _leftPointLightList.Count; i++) {
                    if (i % 2 == 0) {
                        _leftPointLightList[i].gameObject.SetActive (isShow);
                        _rightPointLightList[i].gameObject.SetActive (isShow);
                    } else {
                        _leftPointLightList[i].gameObject.SetActive (!isShow);
                        _rightPointLightList[i].gameObject.SetActive (!isShow);
                    }
                }
            }

            // The walk index is only reset by PointLightEnable, so the alternating phase lasts
            // until the next enable.
            _blingPointIndex++;
        }

        StartCoroutine ("BlingPointLightItem");
    }

    IEnumerator BlingPointLightItem () {
        yield return new WaitForSeconds (_blingItemTime);
        BlingPointItem ();
    }

    public int GetLuckDrawInfoByRandom (List<LuckDrawInfo> infoList) {
        int ldIndex = -1;
        int totalNum = 0;
        // Weights are summed over the whole list, but the selection loop reads exactly the first
        // eight entries, so the list needs at least eight.
        foreach (var ld in infoList) {
            totalNum += ld.weight;
        }
        int random = 1;

        // The int overload excludes its upper bound, so the draw falls in 1 to totalNum.
        random = UnityEngine.Random.Range (1, totalNum + 1);

        Debug.Log ("random   " + random + "     totalNum  " + totalNum);
        int value = 0;
        // Cumulative search: with weights 10, 20, 30, a draw of 25 passes 10, then hits 30 at
        // index 1. If no running total reaches the draw, -1 is returned.
        for (int i = 0; i < 8; i++) {
            value += infoList[i].weight;
            if (random <= value) {
                ldIndex = i;
                break;
            }
        }
        return ldIndex;
    }

    private float TargetValueBeyond360 (float value) {
        // Values from 0 to 360 come back unchanged, values above 360 lose one turn, and negative
        // values are returned as they are.
        if (value >= 0 && value <= 360) {
            return value;
        } else if (value > 360) {
            return value - 360;
        }
        return value;
    }

    /// <summary>
    /// 创建转盘Item
    /// </summary>
    private void CreateItems () {
        var item = ResourceManager.GetInstance ().GetLuckDrawItem ();
        // Fixed at eight items, spaced 45 degrees apart around the full circle.
        for (int i = 0; i < 8; i++) {
            var luckDrawItem = Instantiate (item);
            luckDrawItem.transform.SetParent (_dailyLuckDrawItemParent);
            // SetParent keeps the world transform by default, so local scale and position are
            // reset after parenting.
            luckDrawItem.transform.localScale = Vector3.one;
            luckDrawItem.transform.localPosition = Vector3.zero;
            luckDrawItem.transform.localEulerAngles = new Vector3 (0, 0, -45 * i);
            _luckDrawItemList.Add (luckDrawItem);
        }
    }

}
