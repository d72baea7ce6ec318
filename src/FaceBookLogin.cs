/*
 * Login choice window whose guest button simply closes it through the main controller.
 */
using TelneDor.Services.SocialNetworking.Facebook;
using UnityEngine;
using UnityEngine.UI;

public class FaceBookLogin : UIBaseWindow
{
    private Button _guestPlayBtn;
    private Button _faceBookLogin;

    private void Awake()
    {
        _guestPlayBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Guest");
        _faceBookLogin = GameUtility.FindDeepChild<Button>(gameObject, "Button_FaceBookLogin");
        EventTriggerListener.OnClickAddListener(_guestPlayBtn, OnclickGuestBtn, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnclickGuestBtn()
    {
        // Guest play only pops this window; no login state is recorded here.
        UIMainController.GetInstance().HttpPop();
    }
}
