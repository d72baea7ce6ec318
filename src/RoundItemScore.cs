/*
 * Fills in and animates one round's row in a score comparison. Init finds the two score texts and
 * a light image by child name, then formats and colours both scores. After 0.1 seconds it
 * collapses the row's x scale and tweens it back with a sound. When that tween completes, it
 * restarts both texts' DOTween animations and pulses the light until it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class RoundItemScore : MonoBehaviour {

    Text _selfScoreTxt;
    Text _networkScoreTxt;

    /// <summary>
    /// Original x scale captured in Init; the row tweens back to this width.
    /// </summary>
    float _selfScaleX = 0;    

    Image _lightImg;
    void Start()
    {

    }

    public void Init(int selfScore, int networkScore, SettlementMode mode, int roundNum)
    {
        _selfScaleX = transform.localScale.x;
        _selfScoreTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfScore");
        _networkScoreTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_NetWorkScore");
        _lightImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_lighting");
        _lightImg.color = new Color(1, 1, 1, 0);
        // From round 3 on, scores are shown as centimetres: the value is divided by 10000 with two
        // decimals, so 123456 becomes "12.35cm". A negative score shows as "-cm". Earlier rounds
        // show the raw integer.
        string selfScoreText = roundNum >= 3 ? (selfScore < 0 ? "-" : (selfScore / 10000.0f).ToString("f2")) + "cm" : selfScore + string.Empty;
        string networkScoreText = roundNum >= 3 ? (networkScore < 0 ? "-" : (networkScore / 10000.0f).ToString("f2")) + "cm" : networkScore + string.Empty;
        _selfScoreTxt.text = selfScoreText;
        _networkScoreTxt.text = networkScoreText;

        // The self score is white only on Lose and the network score white only on Win; any other
        // mode leaves both yellow.
        _selfScoreTxt.color = mode == SettlementMode.Lose ? Color.white : Color.yellow;
        _networkScoreTxt.color = mode == SettlementMode.Win ? Color.white : Color.yellow;
        StartCoroutine(DelayCallBack(0.1f, () =>
        {
            // Subtracting the full x scale sets x to zero (for example 1 - 1), so the tween grows
            // the row from nothing back to its original width.
            transform.localScale -= new Vector3(_selfScaleX ,0, 0);

            var doScaleXTween = transform.DOScaleX(_selfScaleX, 0.15f);            
            AudioManager.instance.PlayEffect(SoundType.Sound_SettleRoundScore);
            doScaleXTween.OnComplete(() =>
            {
                _selfScoreTxt.GetComponent<DOTweenAnimation>().DORestart(false);
                _networkScoreTxt.GetComponent<DOTweenAnimation>().DORestart(false);

                float duration = _selfScoreTxt.GetComponent<DOTweenAnimation>().duration;
                var doFadeLight = _lightImg.DOFade(1,  duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                // The light yoyos with the text animation's duration, so after twice that time it
                // has faded in and out once; it is then hidden and its endless tween killed.
                StartCoroutine(DelayCallBack(duration*2, () => {
                    _lightImg.enabled = false;
                    doFadeLight.Kill(false);
                }));
            });
        }));
    }

    IEnumerator DelayCallBack(float delayTime, System.Action callBack)
    {
        yield return new WaitForSeconds(delayTime);

        if(callBack != null)
            callBack();
    }
}
