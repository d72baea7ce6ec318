/*
 * Shows one face popup. ShowFaceShop loads the sprite named after the enum value, collapses the
 * parent to zero scale and restarts both DOTween animations from the beginning. It then schedules
 * HideSelf to deactivate the parent after two seconds. A new call cancels any pending hide, so the
 * two seconds start again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShowFaceItem : MonoBehaviour {

    private DOTweenAnimation _parentAnimation;
    private DOTweenAnimation _faceAnimation;
    private Image _faceImg;


    void Awake(){
        _parentAnimation = base.transform.parent.gameObject.GetComponent<DOTweenAnimation>();
        _faceAnimation = transform.GetComponent<DOTweenAnimation>();
        _faceImg = transform.GetComponent<Image>();
    }
    //展示表情
    public void ShowFaceShop(FaceShowType faceShowType ) {
        string faceName = System.Enum.GetName(typeof(FaceShowType), faceShowType);
        _faceImg.sprite = ResourceManager.GetInstance().GetFaceShow(faceName);
        base.transform.parent.localScale = Vector3.zero;
        _parentAnimation.DORestart(false);
        _faceAnimation.DORestart(false);
        base.CancelInvoke();
        base.Invoke("HideSelf",2f);
    }

    void HideSelf(){
        base.gameObject.transform.parent.gameObject.SetActive(false);
    }

    void Update () {
	
	}
}
