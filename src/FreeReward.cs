/*
 * Free-coin window with two rewards: a timed free claim of freeCoinNum coins and a reward video
 * worth watchVideoNum coins. While the free claim is on cooldown, TimeRediuce runs once a second
 * to grey the button and show the remaining time. It switches the button back once GameUtility
 * reports that the wait is over. The ad-closed event is subscribed on enable and removed on
 * disable, so video rewards are only applied while the window is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FreeReward : UIBaseWindow
{
    private Button _quitBtn;
    private Text _freeTipsTxt;
    private Text _freeNumAndTimeTxt;
    private Button _freeGetBtn;
    private Button _videoGetBtn;

    /// <summary>
    /// Gate for the free claim: it is set when the cooldown check passes and cleared on claim, so a
    /// second click before the timer next runs grants nothing.
    /// </summary>
    private bool isCanFreeGetCoin;

    private int freeCoinNum = 500;
    private int watchVideoNum = 500;


    private Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _gameLanguage;


    private void Awake()
    {
        _quitBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Quit");
        _freeGetBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_FreeCoin");
        _videoGetBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_WatchVideo");
        _freeTipsTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_FreeCoinContent");
        _freeNumAndTimeTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_FreeCoinNumAndTime");
        EventTriggerListener.OnClickAddListener(_quitBtn, () => {
            UIMainController.GetInstance().HttpPop();
        }, true);
        EventTriggerListener.OnClickAddListener(_freeGetBtn, () => {
            OnClickFreeGetBtn();
        }, true);
        EventTriggerListener.OnClickAddListener(_videoGetBtn, () => {
            OnClickVideoBtn();
        }, true);
    }

    void OnEnable()
    {
        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;

        // A null material returns the button image to the default UI material, which undoes the
        // grey one. The amount text is the number followed by translation entry 1, for example
        // "500" plus that text.
        bool isREcieveAble = GameUtility.GetLastRecieveGameOver1Hours();
        if (isREcieveAble)
        {
            _freeGetBtn.GetComponent<Image>().material = null;
            _freeTipsTxt.text = _stringTranslateDic[8].strings[_gameLanguage];
            _freeNumAndTimeTxt.text = freeCoinNum + _stringTranslateDic[1].strings[_gameLanguage];
            isCanFreeGetCoin = true;
        }
        else
        {
            isCanFreeGetCoin = false;
            // A delay of 0 makes the first refresh immediate, then it repeats every second. The
            // method is named by a string, so renaming TimeRediuce stops the countdown without a
            // compile error.
            InvokeRepeating("TimeRediuce", 0, 1);
        }
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<bool, AdsEnum>("On_Event_Ads_WasBeClose", ShowAdsCallBack);

    }

    private void OnDisable()
    {
        CancelInvoke("TimeRediuce");
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<bool, AdsEnum>("On_Event_Ads_WasBeClose", ShowAdsCallBack);
    }
    void ShowAdsCallBack(bool isSuccess, AdsEnum adsEnum)
    {
        // Closings of other ad types are ignored; for a reward video, success maps to Finished and
        // anything else to Failed.
        if (adsEnum == AdsEnum.RewardVideo)
        {
            if (isSuccess)
            {
                ShowRewardVideoResult(AdsState.Finished);
            }
            else
            {
                ShowRewardVideoResult(AdsState.Failed);
            }
        }
    }

    private void OnClickFreeGetBtn()
    {
        if (isCanFreeGetCoin)
        {
            // The claim time is saved before the coins are added, and restarting the timer then
            // shows whatever cooldown state follows from that saved time.
            isCanFreeGetCoin = false;
            ArchiveData.GetInstance().SetLastRecieveFreeCoinTimeDate();
            GamePlayData.Instance.AddCoinNum(freeCoinNum);
            UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
            UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(freeCoinNum, ShopBeSoldType.Coin, null, true);
            InvokeRepeating("TimeRediuce", 0, 1);

        }
    }

    private void OnClickVideoBtn()
    {
        if (AdsManager.instance != null)
        {
            // No coins are granted here; they arrive through the ad-closed event that
            // ShowAdsCallBack handles.
            PlayFabManager.instance.WritePlayerEvent(Analytics.watchRewardVideoAds + "_Free");
            AdsManager.instance.Show(AdsEnum.RewardVideo);
        }
        else
        {
            // Without an ad manager, the shared dialog shows translation entries 3 and 4 as its
            // title and text.
            UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[4].strings[_gameLanguage], true);
        }
    }

    private void ShowRewardVideoResult(AdsState adsState)
    {
        // Any state other than Finished shows the same dialog as a missing ad manager.
        if (adsState == AdsState.Finished)
        {
            GamePlayData.Instance.AddCoinNum(watchVideoNum);
            UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
            UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(watchVideoNum, ShopBeSoldType.Coin, null, true);
            PlayFabManager.instance.WritePlayerEvent(Analytics.watchVideoAdsSuccess + "_Free");
        }
        else
        {
            UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[4].strings[_gameLanguage], true);
        }
    }
    /// <summary>
    /// Uses the same availability check as OnEnable. The unavailable branch adds the grey material,
    /// translation entry 9 and the remaining-time string.
    /// </summary>
    private void TimeRediuce()
    {
        bool isREcieveAble = GameUtility.GetLastRecieveGameOver1Hours();
        if (isREcieveAble)
        {
            _freeGetBtn.GetComponent<Image>().material = null;
            _freeTipsTxt.text = _stringTranslateDic[8].strings[_gameLanguage];
            _freeNumAndTimeTxt.text = freeCoinNum + _stringTranslateDic[1].strings[_gameLanguage];
            isCanFreeGetCoin = true;
        }
        else
        {
            _freeGetBtn.GetComponent<Image>().material = ResourceManager.GetInstance().GetGrayMaterial();
            _freeTipsTxt.text = _stringTranslateDic[9].strings[_gameLanguage];
            _freeNumAndTimeTxt.text = GameUtility.GetLastRecieveFreeCoinStringTime();
            isCanFreeGetCoin = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
