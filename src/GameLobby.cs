/*
 * Main lobby window. Awake finds each child control by name and wires its click handler; the
 * handlers open other windows through UIMainController with either Push or HttpPush. OnEnable
 * refreshes the lobby from GamePlayData, subscribes to three dispatcher events that OnDisable
 * removes again, and schedules a delayed pop-up. It also starts two repeating visual loops: a fade
 * cycle on the sun-light image and a pulse on the gift-box button. OnWindowEnable and
 * OnWindowEnter each hide the bottom back button, play lobby music and hide the Facebook login
 * button.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.Events;

/// <summary>
/// Game lobby.
/// </summary>
public class GameLobby : UIBaseWindow
{
	private Button _singleModeGameBtn; // 单机模式
	private Button _setBtn; // 设置
	private Button _rankBtn; // 排行榜
	private Text _singleLocalProgress;
	private Button _networkFightBtn;
	private Button _facebookLoginBtn;
	private Image _offlineBgTips;
	private Button _luckDrawBtn1;
	private Button _luckDrawBtn2;
	private Button _freeCoinBtn;
	private Button _shareFacebookBtn;
	private Button _leagueModeBtn;
	private Image _sunLightImage;
	private Color _sunLightOldColor;
	/// <summary>
	/// Unlike the other controls it is not looked up in Awake, so it must be assigned in the
	/// Inspector before Awake attaches its listener.
	/// </summary>
	public Button loginPlayfabBtn;
	private Button _giftBoxBtn;

	private void Awake() {
		// Each control is found by its child name, so these strings must match the names in the
		// window's hierarchy.
		_singleModeGameBtn = GameUtility.FindDeepChild<Button> (gameObject, "Button_SingleFightMode");
		_singleLocalProgress = GameUtility.FindDeepChild<Text> (gameObject, "Text_Progress");
		_setBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Set");
		_rankBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Rank");
        _networkFightBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_SingleNetMode");
        _facebookLoginBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_FaceBookLogin");
        _offlineBgTips = GameUtility.FindDeepChild<Image>(gameObject, "Image_OfflineBg");
        _luckDrawBtn1 = GameUtility.FindDeepChild<Button>(gameObject, "Button_LuckDraw");
		_luckDrawBtn2 = GameUtility.FindDeepChild<Button>(gameObject, "Button_LuckDraw2");
		_freeCoinBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_FreeCoin");
		_shareFacebookBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_ShareBtn");
		_sunLightImage = GameUtility.FindDeepChild<Image>(gameObject, "Image_SunLight");
		_sunLightOldColor = _sunLightImage.color;
		_giftBoxBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_GiftBox");
		_leagueModeBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_LeagueMode");
		// 单机模式
		EventTriggerListener.OnClickAddListener (_singleModeGameBtn, OnClickSingleBtn);
		// 设置
		EventTriggerListener.OnClickAddListener (_setBtn, OnClickSetBtn);
		// 排行榜
		EventTriggerListener.OnClickAddListener (_rankBtn, OnClickRankBtn);
        // 网络对战
        EventTriggerListener.OnClickAddListener(_networkFightBtn, OnClickSingleNetFight);
        // FaceBook登录
        EventTriggerListener.OnClickAddListener(_facebookLoginBtn, OnClickFaceBookLogin);
		// 幸运1
        EventTriggerListener.OnClickAddListener(_luckDrawBtn1, OnClickLuckBtn1);
		// 幸运2
		EventTriggerListener.OnClickAddListener(_luckDrawBtn2, OnClickLuckBtn2);
		// 大礼包
		EventTriggerListener.OnClickAddListener(_giftBoxBtn, OnClikcBigtBox);
		// 免费金币
        EventTriggerListener.OnClickAddListener(_freeCoinBtn, OnClickFreeCoinBtn);
		// 联赛模式
		EventTriggerListener.OnClickAddListener(_leagueModeBtn, OnClickLeagueModeBtn);
		// 分享
		EventTriggerListener.OnClickAddListener(_shareFacebookBtn, OnClickShareFacebookBtn);

        loginPlayfabBtn.onClick.AddListener(() => {
        });
    }

	private void Start() {
    }

    private void OnEnable() {
		Debug.Log (" Gamelobby  check RedHeartAddNum");
        GamePlayData.Instance.CheckRedHeartAddNum();
        // Only one of the two delayed pop-ups is scheduled per enable: the luck draw when the hour
        // check passes, otherwise the rate prompt.
        if (GameUtility.GetNowTimeHourIsOver6ColockCanLuckDraw()) {
			GameUtility.GetInstance().DelayTime(1.5f, () =>
			{
				// The check runs 1.5 seconds later, so it re-reads the state then: the lobby must
				// still be the current window, the player online, and no HTTP window already open.
				if(UIMainController.GetInstance().GetCurrentUIType() == UIType.GameLobby && !GamePlayData.Instance.IsOffline &&
					UIMainController.GetInstance().GetCurrentHTTPUIType() == UIType.UnKnown)
				{
					UIMainController.GetInstance().HttpPush(UIType.LuckDraw);
				}
			}, false);
		} else {
			GameUtility.GetInstance().DelayTime(1.5f, () =>
			{
				// The rate prompt also needs IsCanRatePlane to be true.
				if(UIMainController.GetInstance().GetCurrentUIType() == UIType.GameLobby && !GamePlayData.Instance.IsOffline && GamePlayData.Instance.IsCanRatePlane() &&
					UIMainController.GetInstance().GetCurrentHTTPUIType() == UIType.UnKnown)
				{
					UIMainController.GetInstance().HttpPush(UIType.RatePlane);
				}
			}, false);
		}
		// Shows progress as current level over total levels, for example level 12 of 100 entries
		// gives "12/100".
		_singleLocalProgress.text = GamePlayData.Instance.CurrentSingleLevel + "/" + GamePlayData.Instance.level2LevelInfo.Count;
		SoundVolumeChanged ();
		// Each listener added here is removed in OnDisable, so repeated enable and disable cycles
		// do not stack handlers.
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("Buy_Gift_Box", GiftBoxState);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Sound_Vloume_Changed", SoundVolumeChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Player_Offline", OnPlayerOffLine);
        _offlineBgTips.gameObject.SetActive(GamePlayData.Instance.IsOffline);
		_sunLightImage.gameObject.SetActive (!GamePlayData.Instance.IsOffline);
		// The share button is always hidden on enable; a successful Facebook login also keeps it
		// hidden.
		_shareFacebookBtn.gameObject.SetActive (false);
		// Called directly so the gift-box button and its pulse match the current purchase and
		// offline state.
		GiftBoxState ();
		// The original color is captured once in Awake, before any fade, because the fade loop
		// below rebuilds its alpha from this value.
		if (_sunLightImage.gameObject.activeSelf) {
			ChangeSunLightImgAlpha ();
		}
		// Runs at most once while IsLoginGoogleInLobby stays set, because LoginGoogleAccount sets
		// that flag.
		LoginGoogleAccount();
	}


	private void OnDisable() {
		// The fade loop stops with the window; the next enable starts it again.
		_sunLightImage.DOKill ();
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("Buy_Gift_Box", GiftBoxState);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Sound_Vloume_Changed", SoundVolumeChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Player_Offline", OnPlayerOffLine);
    }

    /// <summary>
    /// Gifts the state of the box.
    /// </summary>
    private void GiftBoxState () {
		// Cancels any pending pulse first, so repeated calls from the "Buy_Gift_Box" event leave
		// at most one invoke chain.
		CancelInvoke ("DoGiftBoxAnimation");
		// The button shows only when the gift box is not bought and the player is online.
		_giftBoxBtn.gameObject.SetActive (GamePlayData.Instance.IsBuyGiftBox == false && GamePlayData.Instance.IsOffline == false);
		if (_giftBoxBtn.gameObject.activeSelf) {
			// The first pulse plays 2 seconds after the button appears.
			Invoke ("DoGiftBoxAnimation", 2f);
		}
	}

	/// <summary>
	/// Dos the gift box animation.
	/// </summary>
	private void DoGiftBoxAnimation () {
		var giftBoxAnimator = _giftBoxBtn.GetComponentInChildren<Animator> ();
		// Restarts the animation on layer 0 from its beginning each time.
		giftBoxAnimator.Play ("LockBtnAnimation", 0, 0f);
		// Reschedules itself every 4 seconds; the chain ends once the button is inactive.
		if (_giftBoxBtn.gameObject.activeSelf) {
			Invoke ("DoGiftBoxAnimation", 4f);
		}
	}

	/// <summary>
	/// Handler for "On_Player_Offline". It toggles the same three elements as OnEnable from the
	/// current offline flag, but does not schedule a gift-box pulse.
	/// </summary>
	private void OnPlayerOffLine() {
        _offlineBgTips.gameObject.SetActive(GamePlayData.Instance.IsOffline);
        _sunLightImage.gameObject.SetActive(!GamePlayData.Instance.IsOffline);
        _giftBoxBtn.gameObject.SetActive(!GamePlayData.Instance.IsOffline && !GamePlayData.Instance.IsBuyGiftBox);
    }

    private void Update() {
    }

	/// <summary>
	/// Changes the sun light image alpha.
	/// </summary>
	private void ChangeSunLightImgAlpha () {
		// Subtracts 1 from the captured alpha, so an opaque original colour starts the cycle fully
		// transparent.
		_sunLightImage.color = _sunLightOldColor + new Color (0f, 0f, 0f, 0 - 1f);
		// The cycle is sized from the DOTweenAnimation on the same object. With a duration of 4,
		// doRotateTime is 3.5, so each fade takes 1.75 seconds. With the 0.5-second pause the full
		// cycle lasts 4 seconds.
		var doRotateTime = _sunLightImage.GetComponent<DOTweenAnimation> ().duration - 0.5f;
		var toFade255 = _sunLightImage.DOFade (1f, doRotateTime / 2f).SetEase (Ease.Linear);
		toFade255.OnUpdate (delegate () {
		});
		// Fades in, waits 0.5 seconds, fades out, then calls itself again, so the loop runs until
		// DOKill in OnDisable stops it.
		toFade255.OnComplete (delegate () {
			toFade255.Kill ();
			StartCoroutine (DelayTimeCallBack (0.5f, () => {
				var toFadeZero = _sunLightImage.DOFade (0f, doRotateTime / 2f).SetEase (Ease.Linear);
				toFadeZero.OnComplete (delegate () {
					ChangeSunLightImgAlpha ();
					toFadeZero.Kill ();
				});
			}));
		});
	}

	/// <summary>
	/// Delays the time call back.
	/// </summary>
	/// <returns>The time call back.</returns>
	/// <param name="time">Time.</param>
	/// <param name="callBack">Call back.</param>
	private IEnumerator DelayTimeCallBack (float time, Action callBack) {
		// Waits in scaled game time, then runs the callback once.
		yield return new WaitForSeconds (time);
		callBack ();
	}

    /// <summary>
    /// Checks the state of the facebook.
    /// </summary>
    private void CheckFacebookState() {
        // Always hides the Facebook login button.
        _facebookLoginBtn.gameObject.SetActive (false);
    }

	/// <summary>
	/// Sounds the volume changed.
	/// </summary>
	private void SoundVolumeChanged () {
		// Copies the archived lobby-music and music/particle settings into AudioManager. It runs
		// on enable and on each "On_Sound_Vloume_Changed" event.
		AudioManager.instance.isMusicVolumeOn = ArchiveData.GetInstance ().GetLobbyMusic ();
		AudioManager.instance.isSoundVolumeOn = ArchiveData.GetInstance ().GetMusicAndParticle ();
	}

	/// <summary>
	/// Ons the click luck button.
	/// </summary>
	private void OnClickLuckBtn1()
	{
		UIMainController.GetInstance().HttpPush(UIType.SignIn);
	}

	/// <summary>
	/// Ons the click liftbox.
	/// </summary>
	private void OnClikcBigtBox () {
		UIMainController.GetInstance ().HttpPush (UIType.GiftBox);
    }

	/// <summary>
	/// Ons the click luck button2.
	/// </summary>
	private void OnClickLuckBtn2()
	{
		UIMainController.GetInstance().HttpPush(UIType.LuckDraw);
	}

	/// <summary>
	/// Ons the click free coins button.
	/// 点击免费金币
	/// </summary>
	private void OnClickFreeCoinBtn()
	{
		UIMainController.GetInstance().HttpPush(UIType.FreeReward);
	}

	/// <summary>
	/// Ons the click single button.
	/// 单机模式
	/// </summary>
	private void OnClickSingleBtn () {
		Debug.Log("LoadingScene");
		UIMainController.GetInstance().Push(UIType.SingeGameLevel);
	}

	/// <summary>
	/// Ons the click league mode button.
	/// </summary>
	private void OnClickLeagueModeBtn() {
		Debug.Log ("LeagueMode Btn");
	}

	/// <summary>
	/// Ons the click set button.
	/// 点击设置按钮
	/// </summary>
	private void OnClickSetBtn()
	{
		UIMainController.GetInstance().HttpPush(UIType.Set);
	}

	/// <summary>
	/// Ons the click rank button.
	/// 点击排行榜
	/// </summary>
	private void OnClickRankBtn()
	{
		UIMainController.GetInstance().Push(UIType.LeaderBoard);
		// The window is fetched only after Push, and the global board is then shown on it.
		UIWindowManager.GetInstance().GetWindow(UIType.LeaderBoard).gameObject.GetComponent<LeaderBoard>().OnEnableShowGlobalLeaderBoard();
	}

	/// <summary>
	/// Ons the single net fight.
	/// 点击单机与网络对战按钮
	/// </summary>
	private void OnClickSingleNetFight () {
		// With no network it shows a tips dialog and stays in the lobby. Otherwise it clears the
		// previous match-player info before opening level selection.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
			UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).gameObject.GetComponent<CommonSecondLevelMenu>().Init(() => {
			}, "Tips!", "Disconnect. Please check the network.", true);
		} else {
			GamePlayData.Instance.ClearMatchPlayerInfo();
			UIMainController.GetInstance().Push(UIType.ClassicLevelChoose);
		}
	}

	/// <summary>
	/// Ons the click face book login.
	/// </summary>
	private void OnClickFaceBookLogin () {
		if (FaceBookManage.Get () != null) {
			// Either outcome opens the common dialog with a matching message. The login button
			// stays visible only when login fails.
			FaceBookManage.Get ().Login (delegate (bool isSuccess) {
				if (!isSuccess) {
					UIMainController.GetInstance ().HttpPush (UIType.CommonSecondLevelMenu);
					UIWindowManager.GetInstance ().GetWindow (UIType.CommonSecondLevelMenu).gameObject.GetComponent<CommonSecondLevelMenu> ().Init (() => {
					}, "Failed!", "Facebook Loging Failed!\nPlease Try Again.", true);
				} else {
					UIMainController.GetInstance ().HttpPush (UIType.CommonSecondLevelMenu);
					UIWindowManager.GetInstance ().GetWindow (UIType.CommonSecondLevelMenu).gameObject.GetComponent<CommonSecondLevelMenu> ().Init (() => {
					}, "Success!", "Facebook Loging Success!\nCongratulations!.", true);
					_shareFacebookBtn.gameObject.SetActive (false);
				}
				_facebookLoginBtn.gameObject.SetActive (!isSuccess);
			});
		}
	}

	/// <summary>
	/// Ons the click share facebook button.
	/// </summary>
	private void OnClickShareFacebookBtn () {
		// Sharing is attempted only when a manager exists and reports a logged-in user; otherwise
		// the click does nothing.
		if (FaceBookManage.Get() != null && FaceBookManage.Get().IsLoggedIn) {
			FaceBookManage.Get().ShareByFacebook();
		}
	}

	/// <summary>
	/// Ons the window enable.
	/// </summary>
	public override void OnWindowEnable() {
		base.OnWindowEnable();
		// Both window hooks hide the bottom back button and restart the looping lobby music.
		EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("Is_Show_Bottom_Back_Btn", false);
		AudioManager.instance.PlayBackGroundMusic(MusicType.Music_LOBBY, true);

		CheckFacebookState();
	}

	/// <summary>
	/// Ons the window enter.
	/// </summary>
	public override void OnWindowEnter() {
		base.OnWindowEnter ();
		EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("Is_Show_Bottom_Back_Btn", false);
		AudioManager.instance.PlayBackGroundMusic(MusicType.Music_LOBBY, true);
		// Tells the bottom bar that the lobby is current, when a bottom bar instance exists.
		if (BottomButtonControl.Instance != null) {
			BottomButtonControl.Instance.CurrentUIType (UIType.GameLobby);
		}
		CheckFacebookState();
	}

	private void LoginGoogleAccount() {
		// Skipped when offline. The flag is set before the login call, so a failed login is not
		// retried by later enables.
		if(!GamePlayData.Instance.IsLoginGoogleInLobby && !GamePlayData.Instance.IsOffline)
		{
			GamePlayData.Instance.IsLoginGoogleInLobby = true;
			GoogleManager.Instance.ConfigGameServices();
			GoogleManager.Instance.Login(false, isSuccess =>
			{
				// Linking is attempted whatever the login result.
				LinkGoogleAccount();
			});
		}
	}

	private void LinkGoogleAccount() {
		PlayFabManager.instance.LinkGoogleAccount(isSuccess =>{
		});
	}
}
