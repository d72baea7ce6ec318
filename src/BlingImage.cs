/*
 * Makes this object's child images flash one at a time in random order. Start collects each
 * child's Image, hides it and starts a chain that waits delayTime, fades one image in over 0.3
 * seconds, hides it again and schedules the next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class BlingImage : MonoBehaviour {
    [SerializeField] private List<Image> _blingImgList = new List<Image>();
    public float delayTime = 0.5f;

    void Start() {
        foreach (Transform item in transform) {
            // Each direct child is expected to carry an Image. Alpha is lowered by 1, so an image
            // starting at alpha 1 begins fully transparent.
            _blingImgList.Add(item.GetComponent<Image>());
            var currentImage = item.GetComponent<Image>();
            currentImage.color += new Color(0f, 0f, 0f, -1f);
        }

        StartBlingImg();
    }

    private void StartBlingImg(Image target = null) {
        StartCoroutine(DelayTimeCallBack(delayTime, (() => {
            // If the player is offline when a delay ends, nothing is rescheduled, so the chain
            // stops there.
            if (GamePlayData.Instance.IsOffline == false) {
                if (_blingImgList.Count > 0) {
                    foreach (var image in _blingImgList) {
                        image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
                    }

                    Image targetImg = target == null ? GetRandomImg() : target;

                    // The shown image leaves the list while it fades, so the next pick comes only
                    // from the others.
                    _blingImgList.Remove(targetImg);
                    var doTweener = targetImg.DOFade(1f, 0.3f);
                    doTweener.SetEase(Ease.Linear);
                    doTweener.OnComplete(() => {
                        targetImg.color = new Color(targetImg.color.r, targetImg.color.g, targetImg.color.b, 0);
                        // Example with A, B and C: A fades and leaves, the pick comes from [B, C],
                        // A is re-added, and B fades next. With a single image it repeats itself.
                        if (_blingImgList.Count > 0) {
                            var nextImg = GetRandomImg();
                            _blingImgList.Add(targetImg);
                            StartBlingImg(nextImg);
                        }
                        else {
                            _blingImgList.Add(targetImg);
                            StartBlingImg(targetImg);
                        }
                    });
                }
            }
        })));
    }

    private Image GetRandomImg() {
        int randomNum = UnityEngine.Random.Range(0, _blingImgList.Count);
        return _blingImgList[randomNum];
    }

    IEnumerator DelayTimeCallBack(float time, System.Action callBack) {
        yield return new WaitForSeconds(time);

        callBack.Invoke();
    }

    void Update() {

    }
}
