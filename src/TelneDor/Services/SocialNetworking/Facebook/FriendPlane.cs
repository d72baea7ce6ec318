/*
 * Friends window that lists the player's social friends as FriendItem rows. OnEnable reads the
 * login state and friend list from the social manager and shows the row container only when logged
 * in. It then builds the rows and subscribes to the players-list-changed event, so later changes
 * rebuild them; OnDisable removes that subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TelneDor.Services.SocialNetworking.Facebook
{
    public class FriendPlane : UIBaseWindow
    {
        private Button _facebookLoginBtn;
        private Transform _friendItemParent;
        private Text _noLoginTips;

        private bool _isFbLogined;
        private bool _isNeedUpdateItems;

        private List<IUser> _friendInfoList = new List<IUser>();

        private void Awake()
        {
            _noLoginTips = GameUtility.FindDeepChild<Text>(gameObject, "Text_NotLoginTips");
            _facebookLoginBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_FaceBookLogin");
            _friendItemParent = GameUtility.FindDeepChild(gameObject, "FrienItemContent");
            EventTriggerListener.OnClickAddListener(_facebookLoginBtn, OnClickFaceBookLogin, true);
        }


        void OnEnable()
        {
            if (FaceBookManage.Get() != null)
            {
                _isFbLogined = FaceBookManage.Get().IsLoggedIn;
                // With no social manager, the list keeps its previous value, which starts as an
                // empty list.
                _friendInfoList = FaceBookManage.Get().FriendsList;
            }
            else
            {
                _isFbLogined = false;
            }
            // The login button and the not-logged-in tip are hidden on every enable; only a failed
            // login in OnClickFaceBookLogin shows the button again.
            _facebookLoginBtn.gameObject.SetActive(false);
            _noLoginTips.gameObject.SetActive(false);
            _friendItemParent.gameObject.SetActive(_isFbLogined);
            ChangeFriendItems();
            // Each enable adds the listener and OnDisable removes it, so an active window holds
            // one subscription.
            EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Facebook_Players_List_Changed", ChangeFriendItems);
        }


        private void OnDisable()
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Facebook_Players_List_Changed", ChangeFriendItems);

        }

        private void ChangeFriendItems()
        {
            // All existing rows are removed first, so a null or empty list leaves the container
            // empty.
            foreach (Transform child in _friendItemParent)
            {
                GameObject.Destroy(child.gameObject);
            }
            _isNeedUpdateItems = (_friendInfoList != null);
            if (!_isNeedUpdateItems || _friendInfoList.Count < 1)
            {
                return;
            }
            Debug.Log("Create Friend Items _friendInfoList  " + _friendInfoList.Count);
            foreach (IUser friendInfo in _friendInfoList)
            {
                // Each row is created from the prefab, parented, and given unit local scale to
                // undo parent scaling from SetParent. It is then filled from its friend.
                var friendItem = Instantiate<FriendItem>(ResourceManager.GetInstance().GetFriendItem());
                friendItem.transform.SetParent(_friendItemParent);
                friendItem.transform.localScale = Vector3.one;
                friendItem.Init(friendInfo);
            }
        }

        private void OnClickFaceBookLogin()
        {
            if (FaceBookManage.Get() != null)
            {
                // The result dialog is shown for both outcomes, and the login button stays visible
                // only after a failure.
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
                     _facebookLoginBtn.gameObject.SetActive(!isSuccess);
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
            // Marks the friends window as current in the bottom bar, when the bar exists.
            if (BottomButtonControl.Instance != null)
            {
                BottomButtonControl.Instance.CurrentUIType(UIType.FriendPlane);
            }
        }
    }

}
