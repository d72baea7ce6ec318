/*
 * Shows a purchasable gift offer: the window pops in with a scale tween, loads the offer's product
 * id, a fixed weapon entry and the translation table, and after a short delay shows the weapon in
 * a 3D viewer beside its bonus attributes. The buy button only starts the purchase. The outcome
 * comes back through purchase events, which are filtered by product id. On success the weapon,
 * props and coins are granted, the window closes, and a reward panel opens that leads to the
 * package screen. The event listeners exist only between OnEnable and OnDisable, so results are
 * handled only while the window is active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class GiftBox : UIBaseWindow
{
    private Button _closeBtn;
    private Button _buyBtn;
    /// <summary>
    /// The first icon, label and number show the weapon's first bonus attribute; the "2" set shows
    /// its second and is hidden when there is none.
    /// </summary>
    private Image Image_AddAttributeIcon;
    private Text Text_AddAttribute;
    private Text Text_AddAttributeNum;
    private Image Image_AddAttributeIcon2;
    private Text Text_AddAttribute2;
    private Text Text_AddAttributeNum2;

    /// <summary>
    /// One viewer is shared across the scene: it is found or instantiated on first use, reparented,
    /// and only deactivated on disable, never destroyed here.
    /// </summary>
    private Show3DModel _show3Dmodel;
    private Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _gameLanguage;
    private PackageItemInfo _packageInfo;
    /// <summary>
    /// Read again on every OnEnable; used both to filter purchase events and as the id sent to
    /// BuyProduct.
    /// </summary>
    private string _specialGiftBoxProductId;
    private Transform _content;

    void Awake()
    {
        // The lookups depend on these exact child names in the window's hierarchy.
        _closeBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Close");
        _buyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy");
        Image_AddAttributeIcon = GameUtility.FindDeepChild<Image>(gameObject, "Image_AddAttributeIcon");
        Text_AddAttribute = GameUtility.FindDeepChild<Text>(gameObject, "Text_AddAttribute");
        Text_AddAttributeNum = GameUtility.FindDeepChild<Text>(gameObject, "Text_AddAttributeNum");
        Image_AddAttributeIcon2 = GameUtility.FindDeepChild<Image>(gameObject, "Image_AddAttributeIcon2");
        Text_AddAttribute2 = GameUtility.FindDeepChild<Text>(gameObject, "Text_AddAttribute2");
        Text_AddAttributeNum2 = GameUtility.FindDeepChild<Text>(gameObject, "Text_AddAttributeNum2");
        _content = GameUtility.FindDeepChild(gameObject, "Content");

        EventTriggerListener.OnClickAddListener(_closeBtn, OnClickCloseBtn);
        EventTriggerListener.OnClickAddListener(_buyBtn, OnClickBuyBtn);
    }

    void OnEnable()
    {
        // Resetting to zero first makes every opening play the full 0 to 1 pop over 0.5 s, with
        // OutBack overshooting slightly before settling.
        _content.transform.localScale = Vector3.zero;
        _content.DOScale(Vector3.one, .5f).SetEase(Ease.OutBack);
        _specialGiftBoxProductId = PurchaseManage.instance.SpecialGiftBoxProductId;
        // Must be set before the delayed call below runs, because UpdateInfoShow and the viewer
        // read it.
        _packageInfo = GamePlayData.Instance.GetPackageItemInfoByTypeAndId(PackageItemType.Weapon, 13);
        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;

        // Runs 0.01 s after enabling, so the viewer and labels are filled only once all the fields
        // above are assigned.
        GameUtility.GetInstance().DelayTime(0.01f, () => { CreateOrShow3DmodelCamera(); });

        // Both listeners are removed in OnDisable; every listener sees every purchase result, so
        // the handlers check the product id themselves.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_Purchase_Successed", OnMoneyPurchasedSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_Purchase_Failed", OnMoneyPurchaseFailed);
    }

    void OnDisable()
    {
        Hide3DModelCamera();
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_Purchase_Successed", OnMoneyPurchasedSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_Purchase_Failed", OnMoneyPurchaseFailed);
    }

    void OnMoneyPurchasedSuccess(string productId)
    {
        // Results for other products are ignored.
        if (productId == _specialGiftBoxProductId)
        {
            Debug.LogError("OnMoneyPurchasedSuccess     " + productId);
            BuySuccess();
        }
    }

    void OnMoneyPurchaseFailed(string productId)
    {
        if (productId == _specialGiftBoxProductId)
        {
            Debug.LogError("OnMoneyPurchaseFailed     " + productId);
            BuyFailed();
        }
    }

    void OnClickCloseBtn()
    {
        // Pops this window off the UI stack; BuySuccess also calls it to close the offer.
        UIMainController.GetInstance().HttpPop();
    }

    void OnClickBuyBtn()
    {
        // Nothing happens here on completion; success or failure reaches OnMoneyPurchasedSuccess
        // or OnMoneyPurchaseFailed through the events registered in OnEnable.
        PurchaseManage.instance.BuyProduct(_specialGiftBoxProductId);
    }

    void BuyFailed()
    {
        if (UIMainController.GetInstance() != null)
        {
            // Pushes the generic dialog first and then initialises it with a no-op callback, a
            // title, a message and false as the last flag.
            UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, "Failed", "Buy Failed!", false);
        }
    }

    void BuySuccess()
    {
        // Order: log the analytics event, mark the offer as bought, close the window, then grant
        // the contents.
        PlayFabManager.instance.WritePlayerEvent(Analytics.buySpecialOfferNum);
        GamePlayData.Instance.IsBuyGiftBox = true;
        OnClickCloseBtn();

        // The weapon is added to the owned set before it is made the equipped weapon.
        GamePlayData.Instance.AddOwnedWeaponId(_packageInfo.itemId);
        GamePlayData.Instance.CurrentEquipWeaponId = _packageInfo.itemId;

        // This list only describes the rewards for the reward panel; the actual grants are the
        // three lines below, so an amount must be changed in both places (10 no-wind props, 500000
        // coins, 25 stamina).
        List<RewardTyeAndNum> rewardTypeList = new List<RewardTyeAndNum>();
        rewardTypeList.Add(new RewardTyeAndNum() { type = ShopBeSoldType.Prop_NoWind, num = 10 });
        rewardTypeList.Add(new RewardTyeAndNum() { type = ShopBeSoldType.Coin, num = 500000 });
        rewardTypeList.Add(new RewardTyeAndNum() { type = ShopBeSoldType.Prop_Stamina, num = 25 });
        GamePlayData.Instance.NoWindPropNum += 10;
        GamePlayData.Instance.AddCoinNum(500000);
        GamePlayData.Instance.StaminPropNum += 25;
        UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
        // When the reward panel's callback runs, it pushes the Package window, switches it to
        // owned goods and opens the weapon category.
        UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(rewardTypeList, () =>
        {
            UIMainController.GetInstance().Push(UIType.Package);
            UIWindowManager.GetInstance().GetWindow(UIType.Package).GetComponent<Package>().targetGoodsType = GoodsType.Owned;
            UIWindowManager.GetInstance().GetWindow(UIType.Package).GetComponent<Package>().UpdatePackageItemType(PackageItemType.Weapon);
        });
        // Raised after all grants so that listeners of the email-count event can refresh.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Email_Num_Changed");
    }

    void UpdateInfoShow()
    {
        // Attributes and their values are paired by index; for example, a value of 15 at index 0
        // is shown as "15%". Index 0 must exist in both lists.
        Text_AddAttributeNum.text = _packageInfo._addAttributeNumList[0] + "%";
        Text_AddAttribute.text = AddAttributeTypeToString(_packageInfo._addAttributeList[0]);
        Image_AddAttributeIcon.sprite = ResourceManager.GetInstance().GetAddAttributeSprite(_packageInfo._addAttributeList[0]);
        // Only two attribute rows exist: with one attribute the second row is hidden, and with
        // three or more only the first two are shown.
        bool isHasSecondAddAttribute = _packageInfo._addAttributeList.Count > 1;
        Image_AddAttributeIcon2.gameObject.SetActive(isHasSecondAddAttribute);

        if (isHasSecondAddAttribute)
        {
            Text_AddAttributeNum2.text = _packageInfo._addAttributeNumList[1] + "%";
            Text_AddAttribute2.text = AddAttributeTypeToString(_packageInfo._addAttributeList[1]);
            Image_AddAttributeIcon2.sprite = ResourceManager.GetInstance().GetAddAttributeSprite(_packageInfo._addAttributeList[1]);
        }

        // Labels are filled first, then the 3D viewer is updated with the same package entry.
        Update3dModelShowModel();
    }

    void Update3dModelShowModel()
    {
        // CreateOrShow3DmodelCamera calls back into this method through UpdateInfoShow, but by
        // then _show3Dmodel is assigned, so the cycle ends after one pass.
        if (_show3Dmodel == null)
        {
            CreateOrShow3DmodelCamera();
        }
        _show3Dmodel.UpdateShow3DModelInfo(_packageInfo);
    }

    void CreateOrShow3DmodelCamera()
    {
        if (_show3Dmodel == null)
        {
            // An existing viewer anywhere in the scene is reused; otherwise one is instantiated
            // from the prefab. Either way it is moved under the root of this window's parent.
            if (FindObjectOfType<Show3DModel>() == null)
            {
                _show3Dmodel = Instantiate(ResourceManager.GetInstance().Get3DModelCamera()).GetComponent<Show3DModel>();

                _show3Dmodel.transform.parent = transform.parent.root;
            }
            else
            {
                _show3Dmodel = FindObjectOfType<Show3DModel>();
                _show3Dmodel.transform.parent = transform.parent.root;
            }
        }
        // Reactivated on every call because Hide3DModelCamera deactivates it whenever the window
        // is disabled.
        _show3Dmodel.gameObject.SetActive(true);
        UpdateInfoShow();
    }

    void Hide3DModelCamera()
    {
        // The window can be disabled before the delayed creation has run, in which case there is
        // no viewer to hide.
        if (_show3Dmodel != null)
        {
            _show3Dmodel.gameObject.SetActive(false);
        }
    }

    string AddAttributeTypeToString(AddAttribute type)
    {
        // Key 10 is the fallback, so Null, WinRewardAdd and LoseRewardAdd show the same text as
        // Force.
        string addAttributeStr = _stringTranslateDic[10].strings[_gameLanguage];
        switch (type)
        {
            case AddAttribute.Null:
                break;
            case AddAttribute.Force:
                addAttributeStr = _stringTranslateDic[10].strings[_gameLanguage];
                break;
            case AddAttribute.ReboundTime:
                addAttributeStr = _stringTranslateDic[42].strings[_gameLanguage];
                break;
            case AddAttribute.WindResistance:
                addAttributeStr = _stringTranslateDic[11].strings[_gameLanguage];
                break;
            case AddAttribute.Enlarge:
                addAttributeStr = _stringTranslateDic[12].strings[_gameLanguage];
                break;
            case AddAttribute.WinRewardAdd:
                break;
            case AddAttribute.LoseRewardAdd:
                break;
        }
        return addAttributeStr;
    }
}
