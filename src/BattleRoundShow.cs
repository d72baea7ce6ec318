/*
 * Runs a battle-start countdown: CountDown stores an optional callback, then each tick shows the
 * current number's sprite with a shrink-in tween, decrements _totalNum and schedules the next tick
 * one second later via Invoke. Once the count drops below 1, the callback runs, the countdown
 * panel hides and the top tips panel appears.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BattleRoundShow : MonoBehaviour {

    private Transform _countTimeDownTran;

    private Image _battleNumImg;

    /// <summary>
    /// With 3, ticks show 3, 2, 1, and the fourth tick (at 0) finishes, about three seconds after
    /// CountDown. The value is never reset, so a later CountDown call finishes at once.
    /// </summary>
    private int _totalNum = 3;

    private Transform _topTipsDistance;



    void Awake() {
        _countTimeDownTran = GameUtility.FindDeepChild(gameObject, "CountDownPlane");
        _topTipsDistance = GameUtility.FindDeepChild(gameObject, "TopTipsDistance");
        _battleNumImg = GameUtility.FindDeepChild<Image>(_countTimeDownTran.gameObject, "Image_CountDownNum");
        _topTipsDistance.gameObject.SetActive(false);
    }

    public void CountDown(Action cb = null) {
        callback = cb;
        CountDownAnimation();
    }

    private Action callback;

    private void CountDownAnimation() {
        if (_totalNum < 1) {
            if (callback != null) {
                callback();
            }
            _countTimeDownTran.gameObject.SetActive(false);
            _topTipsDistance.gameObject.SetActive(true);
            // Clears any Invoke still pending on this behaviour so no further tick fires.
            CancelInvoke();
        } else {
            ChangeNumSprite(_totalNum);
            // The number starts at five times its size and shrinks linearly to normal over 0.2
            // seconds.
            _battleNumImg.transform.localScale = Vector3.one * 5;
            Tweener scaleAnimation = _battleNumImg.transform.DOScale(1, 0.2f);
            scaleAnimation.SetEase(Ease.Linear);
            _totalNum -= 1;
            // Invoke looks the method up by name, so this string must match StartCountDown
            // exactly.
            Invoke("StartCountDown", 1);
        }
    }

    private void StartCountDown() {
        CountDownAnimation();
    }

    private void ChangeNumSprite(int num) {
        _battleNumImg.sprite = ResourceManager.GetInstance().GetScoreNum(num);
    }

    // Update is called once per frame
    void Update() {

    }
}
