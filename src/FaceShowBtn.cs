/*
 * Button that, when clicked, sends its configured face expression through GameManager and then
 * closes the face panel on GamingPlane.
 */
using UnityEngine;
using UnityEngine.UI;

public class FaceShowBtn : MonoBehaviour {
    public FaceShowType faceShowType = FaceShowType.Laugh;

    private Button _sendBtn;

    void Start() {
        _sendBtn = transform.GetComponent<Button>();
        EventTriggerListener.OnClickAddListener(_sendBtn, OnCliclSendBtn, true);
    }


    /// <summary>
    /// Each singleton is null-checked on its own, so either step still runs if the other is absent.
    /// </summary>
    private void OnCliclSendBtn() {
        if (GameManager.Instance != null) {
            GameManager.Instance.SelfFaceShow(faceShowType);
        }
        if (GamingPlane.Instance != null) {
            GamingPlane.Instance.FaceShowPlaneState(false);
        }
    }

    void Update() {

    }
}
