/*
 * Shows one row of the mail list and grants its gift. Init fills the icon, message and sender from
 * a Gift. Gifts flagged as from the server are granted at once when the receive button is clicked,
 * and others only after the social gifts manager confirms the claim. A granted row applies the
 * reward by gift type and runs any message callback. It then removes itself from the mail window's
 * lists, raises the mail-count event and destroys its own GameObject.
 */
using System;
using System.Collections.Generic;
using TelneDor;
using TelneDor.Services.SocialNetworking.Facebook;
using UnityEngine;
using UnityEngine.UI;

public class EmailItem : MonoBehaviour
{

    private Gift _giftInfo;

    private Image _giftTypeImg;
    private Text _giftMessageTxt;
    private Text _numTxt;
    private Text _fromNameTxt;
    private Button _recieveBtn;

    private Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _gameLanguage;

    public Gift GiftInfo
    {
        get
        {
            return _giftInfo;
        }
    }

    private void Awake()
    {
        _giftMessageTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Message");
        _numTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Num");
        _recieveBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_RecieveGift");
        _fromNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_FromName");
        _giftTypeImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_GiftIcon");
        EventTriggerListener.OnClickAddListener(_recieveBtn, OnClickRecieveGiftBtn, true);
    }

    // Use this for initialization
    public void Init(Gift gift)
    {
        // The translation table and language are read on each Init, so every fill uses the current
        // game data.
        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;
        _giftInfo = gift;
        // The icon is looked up by the content-type enum value's name, used as a string key.
        _giftTypeImg.sprite = ResourceManager.GetInstance().GetEmailItemIcon(gift.contentType.ToString());
        _giftMessageTxt.text = gift.message;
        // The count text is translation entry 40, a space and the count, so a count of 5 ends in "
        // 5"; the text is hidden right after being set.
        _numTxt.text = _stringTranslateDic[40].strings[_gameLanguage] + " " + gift.Count.ToString();
        _fromNameTxt.text = gift.fromName;
        _numTxt.gameObject.SetActive(false);
    }


    private void OnClickRecieveGiftBtn()
    {
        // Server-flagged gifts include the daily and gift-box entries the mail window builds. They
        // skip the network round trip: the coin-convert date is recorded and the reward is applied
        // immediately.
        if (_giftInfo.isFromServer)
        {
            ArchiveData.GetInstance().SetGiftServerCoinConvertDate();
            OnRecieveEmailSuccess();
        }
        else
        {
            if (FacebookGiftsManager.Get() != null && _giftInfo != null)
            {
                // The gift is marked received and granted only when the server reports success.
                FacebookGiftsManager.Get().GetGiftFromEmail(_giftInfo.Id, (bool isSuccess) =>
                {
                    // On failure the callback does nothing, so the row stays in the list and can
                    // be clicked again.
                    if (isSuccess)
                    {
                        FacebookGiftsManager.Get().RecieveSuccess(_giftInfo.Id);
                        OnRecieveEmailSuccess();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Energy gifts add stamina props and show the stamina reward icon; types outside the three
    /// cases grant nothing but the row is still removed.
    /// </summary>
    private void OnRecieveEmailSuccess()
    {
        if (_giftInfo != null)
        {
            switch (_giftInfo.GiftType)
            {
                case GiftType.Energy:
                    GamePlayData.Instance.StaminPropNum += _giftInfo.Count;
                    UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
                    UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(_giftInfo.Count, ShopBeSoldType.Prop_Stamina, null, true);
                    break;
                case GiftType.Coin:
                    GamePlayData.Instance.AddCoinNum(_giftInfo.Count);
                    UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
                    UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(_giftInfo.Count, ShopBeSoldType.Coin, null, true);
                    break;
                case GiftType.Diamond:
                    GamePlayData.Instance.AddDiamondNum(_giftInfo.Count);
                    UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
                    UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(_giftInfo.Count, ShopBeSoldType.Diamond, null, true);
                    break;
                default:
                    break;
            }
            // Only Message-type gifts with a callback open a follow-up window here, such as the
            // daily sign-in and gift-box entries.
            if (_giftInfo.emailMessageType == EmailMessageType.Message && _giftInfo.messageCallBack != null)
            {
                _giftInfo.messageCallBack();
            }
            // The row leaves the mail window's lists before it is destroyed, so the empty-mail tip
            // updates and no destroyed row stays listed.
            if (EmailPlane.instance != null)
            {
                EmailPlane.instance.RemoveEmailItem(this);
            }

            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Email_Num_Changed");
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
