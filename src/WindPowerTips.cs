/*
 * Shows a wind indicator in one of two modes. With isBig it starts at its stored position at
 * normal size, tweens over 0.8 seconds to the centre at three times size, and hides one second
 * later. Otherwise it starts at three times size 260 units above the centre, replays the arrow
 * animation from x -20, and after _waitTime tweens back to the stored position at normal size,
 * where it stays visible. Start records the position and hides the object, and Clear turns it back
 * on at unit scale at the centre.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class WindPowerTips : MonoBehaviour {

    private DOTweenAnimation _arrowAnimation;
    private Tweener _selfScaleTweener;
    private Tweener _selfPositionTweener;
    private Vector3 _selfPosition;
    private float _arrowPositionXFrom = -20;
    [SerializeField]
    private float _waitTime = 1f;
    void Start()
    {
        _arrowAnimation = GameUtility.FindDeepChild<DOTweenAnimation>(base.gameObject, "windPowerArrowImage");
        _selfPosition = transform.GetComponent<RectTransform>().anchoredPosition;
        // Wider screens are shifted right by half the gap to 750. Example: 1536 by 2048 gives a
        // ratio of 0.75, so the shift is 393; 1080 by 1920 gives 0.5625, so there is no shift.
        if (Screen.width / (float)Screen.height > 0.65f)
        {
            _selfPosition += new Vector3(Mathf.Abs(Screen.width - 750) / 2f, 0, 0);
        }
        base.gameObject.SetActive(false);
    }

    public void Clear()
    {
        base.transform.localScale = Vector3.one;
        transform.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        transform.gameObject.SetActive(true);

    }

    public void StartAnimation(bool isBig)
    {
        _arrowAnimation.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        // Cancels a pending shrink-back left from an earlier non-big call.
        base.StopCoroutine("DelayTime");
        base.transform.localScale = isBig ? Vector3.one : Vector3.one * 3;
        transform.GetComponent<RectTransform>().anchoredPosition = isBig ? _selfPosition : (Vector3.zero + new Vector3(0, 260, 0));

        if (isBig)
        {
            DoTweener(true);
        }
        else{
            _arrowAnimation.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(_arrowPositionXFrom, 0);
            _arrowAnimation.DORestart(false);
            StartCoroutine("DelayTime");
        }

    }

    private void DoTweener(bool isBig)
    {
        // true sends it to the centre at three times size; false brings it back to the stored
        // position at normal size.
        _selfPositionTweener = base.GetComponent<RectTransform>().DOLocalMove(isBig ? new Vector3(0, 0, 0) : _selfPosition, 0.8f);
        _selfPositionTweener.SetEase(Ease.Linear);
        _selfPositionTweener.timeScale = 1;
        _selfPositionTweener.SetLoops(1);
        _selfPositionTweener.PlayForward();
        _selfScaleTweener = base.GetComponent<RectTransform>().DOScale(isBig ? 3 : 1, 0.8f);
        _selfScaleTweener.SetEase(Ease.Linear);
        _selfScaleTweener.timeScale = 1;
        _selfScaleTweener.SetLoops(1);
        _selfScaleTweener.PlayForward();
        // Only the true path hides the object, one second after the scale tween finishes.
        _selfScaleTweener.OnComplete(() => {
            if (isBig)
            {
                GameUtility.GetInstance().DelayTime(1f, () =>
                {
                    gameObject.SetActive(false);
                }, false);
            }
        });
    }
    IEnumerator DelayTime() {
        yield return new WaitForSeconds(_waitTime);
        DoTweener(false);
    }
    void Update () {
	
	}
}
