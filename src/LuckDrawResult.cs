/*
 * Runs the result panel of a luck draw screen: it prepares the panel for an owning draw plane,
 * plays a staged reveal of the drawn reward, and credits coins or diamonds when the player
 * receives it. OnEnabled sets the panel up for a plane, Init then fills in the reward and starts
 * DoAnimation, and only when that animation ends does the receive button appear. OnClickRecieveBtn
 * pays out and reports back to the plane. The watch-video button shows a rewarded ad, and the
 * ad-close event, heard only while the panel is enabled, reopens drawing on the plane when the ad
 * finished. The plane and the reward info are shared state, and Init must run before a receive
 * click because OnEnabled clears the reward.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckDrawResult : MonoBehaviour {
  private Text _drawTips;
  private Transform _rewardPlane;
  private Image _rewardBGImg;
  private Image _rewardIconImg;
  private Image _lightImg;
  private Text _congraTxt;
  private Text _rewardNumTxt;
  private Button _recieveBtn;
  private Tweener _lightDoLocalRotate;
  private Transform _transformWatchVideo;
  private Button _vidoWatchBtn;
  private LuckDrawInfo _ldi;
  private LuckDrawTypePlane ldtp;
  private Action _animationCompleteCallBack;
  private Dictionary<int, StringTranslate> _stringTranslateDic;
  private GameLanguage _gameLanguage;
  /// <summary>
  /// Child lookups run once per object, by child name; both button handlers are wired here, so they
  /// are not added again on each enable.
  /// </summary>
  private void Awake() {
    _drawTips = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_MiddleTips");
    _congraTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_Congra");
    _rewardNumTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_RewardNum");
    _rewardPlane = GameUtility.FindDeepChild(base.gameObject, "DrawResult");
    _rewardBGImg = GameUtility.FindDeepChild<Image>(base.gameObject, "Image_Bg");
    _rewardIconImg = GameUtility.FindDeepChild<Image>(base.gameObject, "Image_RewardIcon");
    _lightImg = GameUtility.FindDeepChild<Image>(base.gameObject, "Image_Lighting");
    _recieveBtn = GameUtility.FindDeepChild<Button>(base.gameObject, "Button_Recieve");
    _transformWatchVideo = GameUtility.FindDeepChild(base.gameObject, "WatchAdsVideo");
    _vidoWatchBtn = GameUtility.FindDeepChild<Button>(base.gameObject, "Button_WatchVideo");
    EventTriggerListener.OnClickAddListener(_recieveBtn, OnClickRecieveBtn);
    EventTriggerListener.OnClickAddListener(_vidoWatchBtn, OnClickWatchVideoBtn);
  }
  /// <summary>
  /// Translations and language are read again on each enable. The ad-close listener added here is
  /// removed in OnDisable, so a hidden panel ignores ad results.
  /// </summary>
  private void OnEnable() {
    _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
    _gameLanguage = GamePlayData.Instance.gameLanguage;
    EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<bool, AdsEnum>("On_Event_Ads_WasBeClose", ShowAdsCallBack);
  }
  private void OnDisable() {
    EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<bool, AdsEnum>("On_Event_Ads_WasBeClose", ShowAdsCallBack);
  }
  /// <summary>
  /// Only reward-video closes are handled; other ad kinds are ignored.
  /// </summary>
  private void ShowAdsCallBack(bool isSuccess, AdsEnum adsEnum) {
    if (adsEnum == AdsEnum.RewardVideo) {
      if (isSuccess) {
        ShowRewardVideoResult(AdsState.Finished);
      } else {
        ShowRewardVideoResult(AdsState.Failed);
      }
    }
  }
  /// <summary>
  /// Clearing _ldi means the panel has no reward until Init runs. A daily plane that
  /// GetNowTimeHourIsOver6ColockCanLuckDraw rejects gets the video prompt and is locked; any other
  /// plane shows the tips.
  /// </summary>
  public void OnEnabled(LuckDrawTypePlane ld) {
    ldtp = ld;
    _ldi = null;
    _transformWatchVideo.gameObject.SetActive(false);
    _drawTips.gameObject.SetActive(false);
    UnityEngine.Debug.Log(ld.isDailyLuckDrawPlane + "    " + GameUtility.GetNowTimeHourIsOver6ColockCanLuckDraw());
    if (ld.isDailyLuckDrawPlane && GameUtility.GetNowTimeHourIsOver6ColockCanLuckDraw() == false) {
      _transformWatchVideo.gameObject.SetActive(true);
      ldtp.SetCannotLuck();
    } else {
      _drawTips.gameObject.SetActive(true);
    }
    _rewardPlane.gameObject.SetActive(false);
    // Daily and lower-spent draws take tip text keys 7 and 5; other draw types keep the previous
    // text.
    switch (ld._luckDrawType) {
      case LuckDrawType.DailyLuckDraw:
        _drawTips.text = _stringTranslateDic[7].strings[_gameLanguage].ToString();
        break;
      case LuckDrawType.LowerSpentLuckDraw:
        _drawTips.text = _stringTranslateDic[5].strings[_gameLanguage].ToString();
        break;
    }
  }
  public void VideoDailyStartDraw() {
    _transformWatchVideo.gameObject.SetActive(false);
    _drawTips.gameObject.SetActive(true);
  }
  public void Init(LuckDrawInfo ldi, Action callBack) {
    _animationCompleteCallBack = callBack;
    _ldi = ldi;
    _drawTips.gameObject.SetActive(false);
    _rewardPlane.gameObject.SetActive(true);
    _lightImg.gameObject.SetActive(false);
    // Background alpha and the three scales start at zero, so DoAnimation reveals them from
    // nothing.
    _rewardBGImg.color = new Color(_rewardBGImg.color.r, _rewardBGImg.color.g, _rewardBGImg.color.b, 0f);
    _rewardIconImg.transform.localScale = Vector3.zero;
    _congraTxt.transform.localScale = Vector3.zero;
    _rewardNumTxt.transform.localScale = Vector3.zero;
    // Key 6 is a format string: {0} is the amount and {1} the unit, key 1 for coins and key 2 for
    // any other type. With "###,###", 12500 becomes "12,500" under a comma culture, and 0 becomes
    // an empty string.
    _rewardNumTxt.text = string.Format(_stringTranslateDic[6].strings[_gameLanguage], ldi.num.ToString("###,###"), (ldi._itemType == LuckDrawRewrdType.Coin) ? _stringTranslateDic[1].strings[_gameLanguage] : _stringTranslateDic[2].strings[_gameLanguage]);
    _rewardIconImg.sprite = ResourceManager.GetInstance().GetLuckDrawIcon(_ldi._itemType);
    // The button stays hidden until the animation callback, so the reward can't be claimed
    // mid-reveal.
    _recieveBtn.gameObject.SetActive(false);
    DoAnimation();
  }
  private void OnClickRecieveBtn() {
    // The light rotation loops forever, so it has to be killed here; passing false leaves it where
    // it stopped.
    if (_lightDoLocalRotate != null) {
      _lightDoLocalRotate.Kill(false);
    }
    _drawTips.gameObject.SetActive(true);
    _rewardPlane.gameObject.SetActive(false);
    // Coin and diamond rewards credit the player, then open the receive window, whose close
    // callback switches the draw plane to LowerSpentLuckDraw if that plane still exists.
    switch (_ldi._itemType) {
      case LuckDrawRewrdType.Coin:
        GamePlayData.Instance.AddCoinNum(_ldi.num);
        UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
        UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(_ldi.num, ShopBeSoldType.Coin, delegate {
          if (LuckDrawPlane.instacne != null) {
            LuckDrawPlane.instacne.ChangeNowDrawType(LuckDrawType.LowerSpentLuckDraw);
          }
        });
        break;
      case LuckDrawRewrdType.Diamond:
        GamePlayData.Instance.AddDiamondNum(_ldi.num);
        UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
        UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(_ldi.num, ShopBeSoldType.Diamond, delegate {
          if (LuckDrawPlane.instacne != null) {
            LuckDrawPlane.instacne.ChangeNowDrawType(LuckDrawType.LowerSpentLuckDraw);
          }
        });
        break;
      case LuckDrawRewrdType.Prop_Stamina:
        break;
      case LuckDrawRewrdType.Prop_NoWind:
        break;
      case LuckDrawRewrdType.Prop_Enlarge:
        break;
    }
    // A daily plane is locked again after a claim, and the video prompt replaces the tips shown
    // above.
    if (ldtp.isDailyLuckDrawPlane) {
      ldtp.SetCannotLuck();
      _transformWatchVideo.gameObject.SetActive(true);
      _drawTips.gameObject.SetActive(false);
    }
    ldtp.OnRecieveReward();
  }
  private void OnClickWatchVideoBtn() {
    // The analytics event is written before the ad is shown. Without an ad manager, a dialog made
    // from keys 3 and 4 opens, with an empty callback.
    if (AdsManager.instance != null) {
      PlayFabManager.instance.WritePlayerEvent(Analytics.watchRewardVideoAds + "_Free");
      AdsManager.instance.Show(AdsEnum.RewardVideo);
    } else {
      UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
      UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(delegate {
      }, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[4].strings[_gameLanguage]);
    }
  }
  private void ShowRewardVideoResult(AdsState adsState) {
    if (adsState == AdsState.Finished) {
      PlayFabManager.instance.WritePlayerEvent(Analytics.watchVideoAdsSuccess + "_Free");
      // _isCanLuckDrawing is set before OnClickLuckDrawBtn, so the plane's draw runs even though
      // it was locked.
      ldtp._isCanLuckDrawing = true;
      ldtp.OnClickLuckDrawBtn();
    } else {
      UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
      UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(delegate {
      }, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[4].strings[_gameLanguage]);
    }
  }
  /// <summary>
  /// Timing: the background fades in over 0.5s; then the light spins and the icon grows to 1.4 over
  /// 0.15s; then a sound plays, the icon settles to 1 over 0.1s, and the texts grow over 0.15s and
  /// 0.3s. The callback and the button come at about 0.95s.
  /// </summary>
  private void DoAnimation() {
    _rewardBGImg.DOFade(1f, 0.5f).SetEase(Ease.Linear).OnComplete(delegate
    {
      _lightImg.gameObject.SetActive(true);
      // One turn takes 3s. FastBeyond360 keeps the full -360 turn, and the loop restarts forever.
      // The tweener is kept so that receiving can kill it.
      _lightDoLocalRotate = _lightImg.transform.DOLocalRotate(new Vector3(0f, 0f, -360f), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
      _rewardIconImg.transform.DOScale(1.4f, 0.15f).SetEase(Ease.Linear).OnComplete(delegate {
        AudioManager.instance.PlayEffect(SoundType.Sound_LuckDrawResult);
        _rewardIconImg.transform.DOScale(1f, 0.1f).SetEase(Ease.Linear);
        _congraTxt.transform.DOScale(1f, 0.15f).SetEase(Ease.Linear);
        _rewardNumTxt.transform.DOScale(1f, 0.3f).SetEase(Ease.Linear).OnComplete(delegate {
          _animationCompleteCallBack();
          _recieveBtn.gameObject.SetActive(true);
        });
      });
    });
  }
  private void Update() {
  }
}
