/*
 * Plays the DOTween animation on this star at most once; after the first DoPlayAni the flag stays
 * true, so repeat calls do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class LocalSniperStar : MonoBehaviour {

    private DOTweenAnimation _starAni;
    private bool _isPlayAni;

    void Start() {
        _starAni = base.gameObject.GetComponent<DOTweenAnimation>();
        _isPlayAni = false;
    }

    public void DoPlayAni() {
        if (!_isPlayAni) {
            _isPlayAni = true;
            _starAni.DOPlay();
        }
    }

    void Update() {

    }

}
