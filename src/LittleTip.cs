/*
 * Scrolls a rotating list of short tips through two Text elements. The language is read on enable
 * and the list comes from GamePlayData. A self-restarting coroutine waits 3 seconds, then slides
 * both texts up by moveFloatY. The text that ends above the halfway mark wraps below and takes the
 * next tip.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LittleTip : MonoBehaviour {

    private Text _firstTipTxt;
    private Text _secondTipTxt;
    private int tipIndex;
    [SerializeField] private float moveFloatY = 60;
    private float moveTime = 0.4f;
    private List<GameLittleTips> tipsList = new List<GameLittleTips>();
    private GameLanguage _sysLanguage = GameLanguage.English;

    private void Awake() {
        _firstTipTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_FirstTip");
        _secondTipTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SecondTip");
        // The list is taken once, in Awake.
        tipsList = GamePlayData.Instance.littleTipsList;
    }

    private void OnEnable() {
        _sysLanguage = GamePlayData.Instance.gameLanguage;
        // The two texts get consecutive tips, for example entries 0 and 1.
        UpdateContent(_firstTipTxt);
        UpdateContent(_secondTipTxt);
        StartCoroutine("UpDateLittleTips");
    }

    private IEnumerator UpDateLittleTips() {
        yield return new WaitForSeconds(3f);

        var firstDoTweener = _firstTipTxt.rectTransform.DOBlendableLocalMoveBy(
            new Vector3(0f, moveFloatY, 0f), moveTime);
        firstDoTweener.SetEase(Ease.Linear);
        firstDoTweener.OnComplete(() => {
            // With moveFloatY 60, a text at 0 moves to 60, which is above 30, so it wraps to y -60
            // (x 68) and is refilled. The text at -60 only reaches 0 and stays visible.
            if (_firstTipTxt.rectTransform.anchoredPosition.y > moveFloatY / 2) {
                _firstTipTxt.rectTransform.anchoredPosition = new Vector3(68, -moveFloatY, 0);
                UpdateContent(_firstTipTxt);
            }
        });
        var secondDoTweener = _secondTipTxt.rectTransform.DOBlendableLocalMoveBy(
            new Vector3(0f, moveFloatY, 0f), moveTime);
        secondDoTweener.SetEase(Ease.Linear);
        secondDoTweener.OnComplete(() => {
            if (_secondTipTxt.rectTransform.anchoredPosition.y > moveFloatY / 2) {
                _secondTipTxt.rectTransform.anchoredPosition = new Vector3(68, -moveFloatY, 0);
                UpdateContent(_secondTipTxt);
            }
        });
        // Each pass starts the next one by name, so the string StopCoroutine in OnDisable can end
        // the loop.
        StartCoroutine("UpDateLittleTips");
    }

    private void OnDisable() {
        StopCoroutine("UpDateLittleTips");
    }

    /// <summary>
    /// Cycles through the list round robin, wrapping to 0 at the end. An empty list leaves the text
    /// unchanged.
    /// </summary>
    private void UpdateContent(Text targetTxt) {
        if (tipsList.Count > 0) {
            if (tipIndex >= tipsList.Count) {
                tipIndex = 0;
            }

            targetTxt.text = _sysLanguage == GameLanguage.Chinese
                ? tipsList[tipIndex].chineseTips
                : tipsList[tipIndex].englishTips;
            tipIndex++;
        }
    }

    void Update() {

    }
}
