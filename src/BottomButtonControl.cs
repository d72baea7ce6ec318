/*
 * Drives a five-slot bottom navigation bar. Awake finds the buttons by child name, maps indices 1
 * to 5 to them and wires their clicks. Each click sets CurrentButtonIndex and pushes the matching
 * window through UIMainController. A new index value restyles the buttons. OnEnable lays the
 * buttons out in equal screen-width columns, subscribes to the back-button and email-count events
 * (removed again in OnDisable) and refreshes the gift badge. CurrentUIType lets other code sync
 * the highlighted slot with the window being shown.
 */
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class BottomButtonControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened bar is the one reachable here.
    /// </summary>
    public static BottomButtonControl Instance = null;
    /// <summary>
    /// When true, the selected button is resized to _bigSize and buttons 2 to 5 are re-laid out
    /// from their widths. When false, only sprites, lift and scale change.
    /// </summary>
    public bool isSelectedToBig;

    private Button _button_LikeOrReturn = null;
    private Button _button_back;
    private Button _button_Gift = null;
    private Image _giftTipsImage;
    private Button _button_Fight = null;
    private Button _button_Equip = null;
    private Button _button_Shop = null;
    private Image _offlineBgTips;
    private bool _isLikeBtn = false;

    [SerializeField] private Vector2 _normalSize = default(Vector2);
    [SerializeField] private Vector2 _bigSize = default(Vector2);
    [SerializeField] private float _bigScale = 1.1f;
    /// <summary>
    /// Vertical lift given to the selected button's first child, paired with _bigScale for its
    /// scale.
    /// </summary>
    [SerializeField] private float _yUpNum = 18.0f;

    /// <summary>
    /// 1 like/return, 2 gift, 3 fight, 4 equip, 5 shop. Key 1 is skipped when styling, so it never
    /// looks selected.
    /// </summary>
    private Dictionary<int, Button> _index2ButtonDic = new Dictionary<int, Button>();
    private int _currentButtonIndex = 3;
    private int _oldButtonIndex = 3;

    /// <summary>
    /// The setter restyles only when the value changes. Assigning the current index does nothing.
    /// </summary>
    public int CurrentButtonIndex
    {
        set
        {
            if (_currentButtonIndex != value)
            {
                _oldButtonIndex = _currentButtonIndex;
                _currentButtonIndex = value;
                UpdateChooseBtnIndexState();
            }
        }
        get { return _currentButtonIndex; }
    }

    void Awake()
    {
        // 自己这个组件的对象，不需要标记DontDestroyOnLoad,在场景卸载的时候，要自动释放

        Instance = this;
        // With enlarging off, _bigSize is made equal to _normalSize.
        _bigSize = isSelectedToBig ? _bigSize : _normalSize;

        _button_LikeOrReturn =
            GameUtility.FindDeepChild<Button>(gameObject, "Button_Like");
        _button_Gift = GameUtility.FindDeepChild<Button>(gameObject, "Button_Gift");
        // The badge sits under the gift button and stays hidden until CheckTipsState finds
        // something to show.
        _giftTipsImage = GameUtility.FindDeepChild<Image>(_button_Gift.gameObject, "Image_Tips");
        _button_Fight = GameUtility.FindDeepChild<Button>(gameObject, "Button_Fight");
        _button_Equip = GameUtility.FindDeepChild<Button>(gameObject, "Button_Package");
        _button_Shop = GameUtility.FindDeepChild<Button>(gameObject, "Button_Shop");
        _button_back = GameUtility.FindDeepChild<Button>(gameObject, "Button_Back");
        _offlineBgTips = GameUtility.FindDeepChild<Image>(gameObject, "Image_OfflineBg");

        _index2ButtonDic.Add(1, _button_LikeOrReturn);
        _index2ButtonDic.Add(2, _button_Gift);
        _index2ButtonDic.Add(3, _button_Fight);
        _index2ButtonDic.Add(4, _button_Equip);
        _index2ButtonDic.Add(5, _button_Shop);
        _giftTipsImage.gameObject.SetActive(false);

        EventTriggerListener.OnClickAddListener(_button_LikeOrReturn,
            delegate { OnClickLikeorReturnBtn(); });

        EventTriggerListener.OnClickAddListener(_button_Gift, delegate { OnClickGiftBtn(); });

        EventTriggerListener.OnClickAddListener(_button_Fight, delegate { OnClickFightBtn(); });

        EventTriggerListener.OnClickAddListener(_button_Equip, delegate { OnClickEquipBtn(); });

        EventTriggerListener.OnClickAddListener(_button_Shop, delegate { OnClickShopBtn(); });
        EventTriggerListener.OnClickAddListener(_button_back, delegate { OnCliclBackBtn(); });
        // Runs after the dictionary is filled. The field already starts at 3, so the setter skips
        // the layout pass, which is run here directly.
        CurrentButtonIndex = 3;
        UpdateChooseBtnIndexState();
    }

    void OnEnable()
    {
        // Runs on every enable, so the column widths follow the current screen width.
        SetBtnPosition();
        // The back button starts hidden and is shown or hidden later through the
        // Is_Show_Bottom_Back_Btn event.
        _button_back.gameObject.SetActive(false);
        EventDispatcher.GetInstance().GetEventManagerInstance
            .AddEventListener<bool>("Is_Show_Bottom_Back_Btn", IsShowBackBtn);
        EventDispatcher.GetInstance().GetEventManagerInstance
            .AddEventListener("On_Email_Num_Changed", CheckTipsState);
        // The offline background is shown while the player is offline.
        _offlineBgTips.gameObject.SetActive(GamePlayData.Instance.IsOffline);
        CheckTipsState();
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance
            .RemoveEventListener<bool>("Is_Show_Bottom_Back_Btn", IsShowBackBtn);
        EventDispatcher.GetInstance().GetEventManagerInstance
            .RemoveEventListener("On_Email_Num_Changed", CheckTipsState);
    }

    /// <summary>
    /// Counts the pending gift box and sign-in, from 0 to 2, and shows that count on the badge. For
    /// example, both pending shows "2". While offline, the badge is left as it is.
    /// </summary>
    private void CheckTipsState()
    {
        if (GamePlayData.Instance.IsOffline == false)
        {
            var tipsNum = 0;
            if (GamePlayData.Instance.IsCanShowGiftBoxToday)
            {
                tipsNum++;
            }

            if (GamePlayData.Instance.IsCanShowSignIn)
            {
                tipsNum++;
            }

            _giftTipsImage.gameObject.SetActive(tipsNum > 0);
            if (tipsNum > 0)
            {
                _giftTipsImage.GetComponentInChildren<Text>().text = tipsNum + string.Empty;
            }
        }
    }

    public void IsShowBackBtn(bool isShow)
    {
        _button_back.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Window types not listed here leave the selected index unchanged.
    /// </summary>
    public void CurrentUIType(UIType type)
    {
        switch (type)
        {
            case UIType.GameLobby:
                CurrentButtonIndex = 3;
                break;
            case UIType.Package:
                CurrentButtonIndex = 4;
                break;
            case UIType.ShopPlane:
                CurrentButtonIndex = 5;
                break;
            case UIType.FriendPlane:
                CurrentButtonIndex = 1;
                break;
            case UIType.EmailPlane:
                CurrentButtonIndex = 2;
                break;
        }
    }

    private void OnClickLikeorReturnBtn()
    {
    }

    /// <summary>
    /// Index 1 is unstyled, so setting it unhighlights buttons 2 to 5. The top window is popped. If
    /// offline, the On_Player_Offline event fires and the Offline window is pushed through
    /// HttpPush.
    /// </summary>
    private void OnCliclBackBtn()
    {
        CurrentButtonIndex = 1;
        UIMainController.GetInstance().Pop();
        if (GamePlayData.Instance.IsOffline)
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Player_Offline");
            UIMainController.GetInstance().HttpPush(UIType.Offline);
        }
    }

    private void OnClickGiftBtn()
    {
        CurrentButtonIndex = 2;
        UIMainController.GetInstance().Push(UIType.EmailPlane);
    }

    private void OnClickFightBtn()
    {
        CurrentButtonIndex = 3;
        UIMainController.GetInstance().Push(UIType.GameLobby);
    }

    /// <summary>
    /// The Weapon tab is set after Push, on the window that UIWindowManager returns for
    /// UIType.Package.
    /// </summary>
    private void OnClickEquipBtn()
    {
        CurrentButtonIndex = 4;
        UIMainController.GetInstance().Push(UIType.Package);
        UIWindowManager.GetInstance().GetWindow(UIType.Package).GetComponent<Package>()
            .UpdatePackageItemType(PackageItemType.Weapon);
    }

    /// <summary>
    /// Opens the shop with the Coin content selected, after the window is pushed.
    /// </summary>
    private void OnClickShopBtn()
    {
        CurrentButtonIndex = 5;
        UIMainController.GetInstance().Push(UIType.ShopPlane);
        UIWindowManager.GetInstance().GetWindow(UIType.ShopPlane).GetComponent<ShopPlane>()
            .ChangeContentParentTrans(ShopBeSoldType.Coin);
    }

    /// <summary>
    /// An index that is not in the dictionary falls back to 3. With enlarging on, each styled
    /// button is placed at the running sum of the widths before it. For example, with 4 selected
    /// and entries coming 2, 3, 4, 5: Gift sits at 0, Fight at normal.x, Equip at 2·normal.x and
    /// Shop at 2·normal.x + big.x.
    /// </summary>
    private void UpdateChooseBtnIndexState()
    {
        if (!_index2ButtonDic.ContainsKey(_currentButtonIndex)) _currentButtonIndex = 3;
        float posX = 0.0f;
        float posY = 20;
        float scale = 1;
        foreach (var item in _index2ButtonDic)
        {
            if (item.Key == 1) continue;
            var tempBtnRT = item.Value.GetComponent<RectTransform>();
            if (_currentButtonIndex == item.Key)
            {
                if (isSelectedToBig) tempBtnRT.sizeDelta = _bigSize;
                tempBtnRT.GetComponent<Image>().sprite = ResourceManager.GetInstance().GetBottomBtnSprite(false);
                posY = _yUpNum;
                scale = _bigScale;
                // The left marker shows when the index is above 1 and the right one when it is
                // below 5. Selecting Shop (5) shows only the left marker.
                GameUtility.FindDeepChild(item.Value.gameObject, "Image_Left").gameObject.SetActive(_currentButtonIndex>1);
                GameUtility.FindDeepChild(item.Value.gameObject, "Image_Right").gameObject.SetActive(_currentButtonIndex<5);
                // The first child's own first child is nudged 7 units down when selected and reset
                // to 0 otherwise.
                tempBtnRT.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -7);
            }
            else
            {
                if (isSelectedToBig) tempBtnRT.sizeDelta = _normalSize;
                tempBtnRT.GetComponent<Image>().sprite = ResourceManager.GetInstance().GetBottomBtnSprite(true);
                posY = 0.0f;
                scale = 1.0f;
                GameUtility.FindDeepChild(item.Value.gameObject, "Image_Left").gameObject.SetActive(false);
                GameUtility.FindDeepChild(item.Value.gameObject, "Image_Right").gameObject.SetActive(false);
                tempBtnRT.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            }

            if (isSelectedToBig)
            {
                tempBtnRT.anchoredPosition = new Vector2(posX, 0);
                posX += tempBtnRT.sizeDelta.x;
            }

            // posY and scale hold either the selected values or the normal ones, which were set in
            // the branch above.
            tempBtnRT.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, posY);
            tempBtnRT.transform.GetChild(0).GetComponent<RectTransform>().localScale = Vector2.one * scale;
        }
    }

    /// <summary>
    /// Splits the screen width into five columns, with back and like sharing slot 0. For example,
    /// width 1080 gives 216 each: Gift at 216, Fight at 432, Equip at 648 and Shop at 864. With
    /// enlarging on, the next index change replaces these x positions.
    /// </summary>
    private void SetBtnPosition()
    {
        var width = GameConfig.realScreenWidth;
        _button_back.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / 5);
        _button_back.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        _button_LikeOrReturn.GetComponent<RectTransform>()
            .SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / 5);
        _button_LikeOrReturn.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        _button_Gift.GetComponent<RectTransform>()
            .SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / 5);
        _button_Gift.GetComponent<RectTransform>().anchoredPosition = new Vector2(width / 5, 0f);

        _button_Fight.GetComponent<RectTransform>()
            .SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / 5);
        _button_Fight.GetComponent<RectTransform>().anchoredPosition = new Vector2(width / 5 * 2, 0f);

        _button_Equip.GetComponent<RectTransform>()
            .SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / 5);
        _button_Equip.GetComponent<RectTransform>().anchoredPosition = new Vector2(width / 5 * 3, 0f);

        _button_Shop.GetComponent<RectTransform>()
            .SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / 5);
        _button_Shop.GetComponent<RectTransform>().anchoredPosition = new Vector2(width / 5 * 4, 0f);

    }

    void Update()
    {
    }
}
