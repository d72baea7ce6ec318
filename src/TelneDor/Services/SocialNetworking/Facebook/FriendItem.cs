/*
 * One row in the friends list: Init shows a friend's picture and name. Three buttons send coins,
 * diamonds or energy to that friend's id through the social gifts manager. Each send reports back
 * through SendGiftCallBack, which opens the shared dialog with a success or failure message. While
 * enabled, the row listens for player-info changes and refreshes itself when the changed user has
 * the same id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelneDor.Services.SocialNetworking.Facebook
{
    public class FriendItem : MonoBehaviour
    {
        /// <summary>
        /// Set by Init; the send handlers read its Id.
        /// </summary>
        private IUser _friendUserInfo;

        private Image _friendHeadImg;
        private Text _userNameTxt;
        private Button _sendCoinBtn;
        private Button _sendDiamondBtn;
        private Button _sendEnergyBtn;

        private void Awake()
        {
            _friendHeadImg = GameUtility.FindDeepChild<Image>(gameObject, "RawImage_Head");
            _userNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_PlayerName");
            _sendCoinBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_SendCoin");
            _sendDiamondBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_SendDiamond");
            _sendEnergyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_SendEnergy");

            EventTriggerListener.OnClickAddListener(_sendCoinBtn, OnClickSendCoinBtn, true);
            EventTriggerListener.OnClickAddListener(_sendDiamondBtn, OnClickSendDiamondBtn, true);
            EventTriggerListener.OnClickAddListener(_sendEnergyBtn, OnClickSendEnergy, true);
        }

        public void Init(IUser user)
        {
            _friendUserInfo = user;
            Debug.Log("FriendItem   Picture Width     isPictureLoad     " + _friendUserInfo.isPictureLoad);
            _friendHeadImg.sprite = _friendUserInfo.Picture;
            _userNameTxt.text = _friendUserInfo.Name;
        }

        private void OnEnable()
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<IUser>("On_Facebook_Player_Info_Changed", OnPlayerInfoChanged);
        }

        private void OnDisable()
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<IUser>("On_Facebook_Player_Info_Changed", OnPlayerInfoChanged);
        }

        private void OnPlayerInfoChanged(IUser user)
        {
            Debug.Log("IUSER  Chnaged   " + user.Name);
            // Events for other users are ignored, and so is any event that arrives before Init has
            // set a friend; a match re-runs Init to reload the picture and name.
            if (_friendUserInfo != null && user.Id == _friendUserInfo.Id)
            {
                Debug.Log("IUSER  Chnaged   " + user.Name);
                Init(user);
            }
        }

        private void OnClickSendCoinBtn()
        {
            if (FacebookGiftsManager.Get() != null)
            {
                // The manager receives only the friend's id; no amount is set here.
                FacebookGiftsManager.Get().SendCoins(_friendUserInfo.Id, SendGiftCallBack);
            }
        }

        private void OnClickSendDiamondBtn()
        {
            if (FacebookGiftsManager.Get() != null)
            {
                FacebookGiftsManager.Get().SendDiamonds(_friendUserInfo.Id, SendGiftCallBack);
            }
        }

        private void OnClickSendEnergy()
        {
            if (FacebookGiftsManager.Get() != null)
            {
                FacebookGiftsManager.Get().SendEnergy(_friendUserInfo.Id, SendGiftCallBack);
            }
        }

        /// <summary>
        /// All three send buttons share this handler, so the message names no gift type. The dialog
        /// is pushed before it is fetched and initialised, with only the sure button shown.
        /// </summary>
        private void SendGiftCallBack(bool isSuccess)
        {
            UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
            string title = "Tips";
            string content = "Success!! You Send Your Facebook Friend Success!";
            if (!isSuccess)
            {
                content = "Failed!! You Send Your Facebook Friend Failed!";
            }
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, title, content, true);
        }
    }
}
