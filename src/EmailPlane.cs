/*
 * Lists receivable gifts as EmailItem rows. On each enable it takes the gift list from the social
 * gifts manager. It appends locally made daily sign-in and gift-box entries when the game data
 * allows them, then recreates one row per gift. The static instance lets claimed rows report back
 * through RemoveEmailItem, which keeps both lists and the empty-mail tip in step.
 */
using System;
using System.Collections.Generic;
using TelneDor.Services.SocialNetworking.Facebook;
using UnityEngine;
using UnityEngine.UI;

public class EmailPlane : UIBaseWindow
{
    /// <summary>
    /// Set in Awake to the most recently woken window; EmailItem calls it after granting a gift.
    /// </summary>
    public static EmailPlane instance;
    private Button _facebookLoginBtn;
    private Transform _emailItemListParent;
    private Transform _noEmail;
    private bool _isFbLogined;
    private bool _isNeedUpdateItems;

    private List<Gift> _recieveGiftList = new List<Gift>();
    private List<EmailItem> _emailItemList = new List<EmailItem>();

    private void Awake()
    {
        instance = this;
        _noEmail = GameUtility.FindDeepChild(gameObject, "NullEmailTips");
        _facebookLoginBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_FaceBookLogin");
        _emailItemListParent = GameUtility.FindDeepChild(gameObject, "EmailItemContent");
        EventTriggerListener.OnClickAddListener(_facebookLoginBtn, OnClickFaceBookLogin, true);
    }

    void OnEnable()
    {
        // The list is cleared and then, if a social manager exists, replaced by a fresh copy of
        // the gifts manager's list, so the daily and box entries below are added to that copy.
        _recieveGiftList.Clear();
        if (FaceBookManage.Get() != null)
        {
            _isFbLogined = FaceBookManage.Get().IsLoggedIn;
            _recieveGiftList = FacebookGiftsManager.Get().GiftList;
            Debug.Log("_recieveGiftListcount " + _recieveGiftList.Count);
        }
        else
        {
            _isFbLogined = false;
        }

        // The local entries are flagged as from the server so EmailItem grants them without a
        // network call. Their Message type and callback make a claim record the show date and open
        // the sign-in or gift-box window.
        if (GamePlayData.Instance.IsCanShowSignIn)
        {
            Gift tempSign = new Gift();
            tempSign.fromName = "Daily Gift";
            tempSign.Count = 1;
            tempSign.message = "From\nDaily Gift";
            tempSign.isFromServer = true;
            tempSign.emailMessageType = EmailMessageType.Message;
            tempSign.contentType = EmailMessageContentType.SignIn;
            tempSign.messageCallBack = () =>
            {
                ArchiveData.GetInstance().SetSignInLastShowDateTime(DateTime.Now.ToString());
                UIMainController.GetInstance().HttpPush(UIType.SignIn);
            };
            _recieveGiftList.Add(tempSign);
        }
        if (GamePlayData.Instance.IsCanShowGiftBoxToday)
        {
            Gift tempBox = new Gift();
            tempBox.fromName = "Special Gift Box";
            tempBox.Count = 1;
            tempBox.message = "From\nSpecial Gift Box";
            tempBox.isFromServer = true;
            tempBox.emailMessageType = EmailMessageType.Message;
            tempBox.contentType = EmailMessageContentType.GiftBox;
            tempBox.messageCallBack = () =>
            {
                ArchiveData.GetInstance().SetSpecialBoxShowDateTime(DateTime.Now.ToString());
                UIMainController.GetInstance().HttpPush(UIType.GiftBox);
            };
            _recieveGiftList.Add(tempBox);
        }
        // The login button is hidden on every enable, whatever the login state.
        _facebookLoginBtn.gameObject.SetActive(false);
        ChangeGiftItem();
        // Exactly one of the list and the empty-mail tip is shown, based on the rows just created.
        _emailItemListParent.gameObject.SetActive(_emailItemList.Count > 0);
        _noEmail.gameObject.SetActive(_emailItemList.Count <= 0);
        // Cells span the screen width minus 20 at a fixed height of 148; with a real width of 720
        // each cell is 700 by 148.
        _emailItemListParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(GameConfig.realScreenWidth - 20, 148);
    }

    /// <summary>
    /// A claimed row calls this just before it destroys itself; items not present are skipped. Only
    /// the tip's visibility is refreshed, so the list container stays active when it becomes empty.
    /// </summary>
    public void RemoveEmailItem(EmailItem emailItem)
    {
        if (_emailItemList.Contains(emailItem))
        {
            _emailItemList.Remove(emailItem);
        }
        if (_recieveGiftList.Contains(emailItem.GiftInfo))
        {
            _recieveGiftList.Remove(emailItem.GiftInfo);
        }
        _noEmail.gameObject.SetActive(_emailItemList.Count <= 0);
    }

    private void ChangeGiftItem()
    {
        // Unity's Destroy takes effect at the end of the frame, so old rows are still children
        // while the new rows are added.
        _emailItemList.Clear();
        foreach (Transform child in _emailItemListParent)
        {
            GameObject.Destroy(child.gameObject);
        }
        _isNeedUpdateItems = (_emailItemListParent != null);
        if (!_isNeedUpdateItems)
        {
            return;
        }
        Debug.Log("Create Friend Items _friendInfoList  " + _recieveGiftList.Count);
        foreach (Gift item in _recieveGiftList)
        {
            var emailItem = Instantiate<EmailItem>(ResourceManager.GetInstance().GetEmailItem());
            emailItem.transform.SetParent(_emailItemListParent);
            // SetParent keeps the world transform by default, so the local scale is reset to one
            // to undo any scaling from the parent.
            emailItem.transform.localScale = Vector3.one;
            emailItem.Init(item);
            _emailItemList.Add(emailItem);
        }
    }

    private void OnClickFaceBookLogin()
    {
        if (FaceBookManage.Get() != null)
        {
            // Either outcome shows the shared dialog with only the sure button and an empty
            // action.
            FaceBookManage.Get().Login((isSuccess) =>
            {
                if (!isSuccess)
                {
                    UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
                    UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, "Failed!", "Facebook Loging Failed!\nPlease Try Again.", true);
                }
                else
                {
                    UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
                    UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, "Success!", "Facebook Loging Success!\nCongratulations!.", true);
                }
            });
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void OnWindowEnter()
    {
        base.OnWindowEnter();
        // Marks the mail window as current in the bottom bar, when the bar exists.
        if (BottomButtonControl.Instance != null)
        {
            BottomButtonControl.Instance.CurrentUIType(UIType.EmailPlane);
        }
    }
}
