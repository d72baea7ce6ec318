/*
 * Scrolls two stacked head images upward in an endless loop while a search runs. One image tweens
 * to y = 170 while the other is kept 170 below it. On completion the one that rose jumps to -170
 * with a random sprite, so the next pass moves the other image. The loop starts only when head
 * sprites exist; stopping kills the tween and hides the object.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeadRunQuick : MonoBehaviour
{
    private Image _firstImg;
    private Image _secondImg;
    private Tweener _runTweener;
    private float _firstEndValue;
    private bool _isContinue = false;
    public float duration = 0.2f;
    private List<Sprite> _headSpriteList = new List<Sprite>();

    public void StartHeadImageAnimation()
    {
        _firstImg = GameUtility.FindDeepChild<Image>(gameObject, "HeadImage1");
        _secondImg = GameUtility.FindDeepChild<Image>(gameObject, "HeadImage2");
        _headSpriteList = ResourceManager.GetInstance().GetHeadSprites();
        if (_headSpriteList.Count > 0)
        {
            _isContinue = true;
            CreateHeadImgRunAnimation();
        }
    }

    /// <summary>
    /// Stops only if the start found sprites. Clearing _isContinue first keeps the completion
    /// callback from starting another pass.
    /// </summary>
    public void StopHeadImageAnimation()
    {
        if (_headSpriteList.Count > 0)
        {
            _isContinue = false;
            _runTweener.Kill(false);
            gameObject.SetActive(false);
        }
    }

    private void CreateHeadImgRunAnimation()
    {
        // Picks the image still at or above -10 as the mover. E.g. after image 1 wraps to -170,
        // image 2 (at 0) becomes the mover.
        RectTransform targetTrans = (_firstImg.rectTransform.anchoredPosition.y) < -10f ? _secondImg.rectTransform : _firstImg.rectTransform;
        RectTransform otherTrans = targetTrans == _firstImg.rectTransform ? _secondImg.rectTransform : _firstImg.rectTransform;
        _runTweener = targetTrans.DOLocalMoveY(170f, duration).SetEase(Ease.Linear);
        _runTweener.SetLoops(1);
        _runTweener.SetEase(Ease.Linear);
        _runTweener.OnComplete(() =>
        {
            if (_isContinue)
            {
                targetTrans.anchoredPosition = new Vector2(0f, -170f);
                targetTrans.GetComponent<Image>().sprite = GetRandomSprite();
                CreateHeadImgRunAnimation();
            }
        });
        _runTweener.OnUpdate(() =>
        {
            // Keeps the second image exactly one slot (170) below the mover on every tween update.
            otherTrans.anchoredPosition = new Vector2(0, targetTrans.anchoredPosition.y - 170f);
        });
    }

    private Sprite GetRandomSprite()
    {
        int randomIndex = UnityEngine.Random.Range(0, _headSpriteList.Count);
        return _headSpriteList[randomIndex];
    }
}
