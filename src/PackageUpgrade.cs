/*
 * Shows a popup that offers a gift pack of up to one weapon, one scope and one bullet type, looked
 * up by id from the player's package data. Awake finds the child widgets and wires the close and
 * buy buttons. Buying goes through the purchase manager with the stored product id, and BuySuccess
 * then records the upgrade, closes this popup and opens the Package window on the first granted
 * item type. The preview uses one shared Show3DModel camera, which is reused from the scene if one
 * exists and created from a resource otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 赠送大礼包弹窗
/// </summary>
public class PackageUpgrade : UIBaseWindow
{
    private Button _closeBtn;
    private Button _buyBtn;

    private Image Image_AddAttributeIcon;
    private Text Text_AddAttribute;
    private Text Text_AddAttributeNum;
    private Image Image_AddAttributeIcon2;
    private Text Text_AddAttribute2;
    private Text Text_AddAttributeNum2;

    private Show3DModel _show3Dmodel;

    private Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _gameLanguage;
    private PackageItemInfo _weapondInfo;
    private PackageItemInfo _scopeInfo;
    private PackageItemInfo _bulletInfo;
    private string _specialGiftBoxProductId;
    private Transform _content;

    private void Awake()
    {
        _closeBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Close");
        _buyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy");
        Image_AddAttributeIcon = GameUtility.FindDeepChild<Image>(gameObject, "Image_AddAttributeIcon");
        Text_AddAttribute = GameUtility.FindDeepChild<Text>(gameObject, "Text_AddAttribute");
        Text_AddAttributeNum = GameUtility.FindDeepChild<Text>(gameObject, "Text_AddAttributeNum");
        Image_AddAttributeIcon2 = GameUtility.FindDeepChild<Image>(gameObject, "Image_AddAttributeIcon2");
        Text_AddAttribute2 = GameUtility.FindDeepChild<Text>(gameObject, "Text_AddAttribute2");
        Text_AddAttributeNum2 = GameUtility.FindDeepChild<Text>(gameObject, "Text_AddAttributeNum2");
        _content = GameUtility.FindDeepChild(gameObject, "Content");
        // The trailing true is passed the same way for both buttons, so they share whatever click
        // behaviour that flag selects.
        EventTriggerListener.OnClickAddListener(_closeBtn, OnClickCloseBtn, true);
        EventTriggerListener.OnClickAddListener(_buyBtn, OnClickBuyBtn, true);
    }
    /// <summary>
    /// 初始化赠送包东西
    /// </summary>
    private void InitUpgradePackageItem(int weaponId, int scopeId, int bulletId)
    {
        // Each of the three outer lookups indexes by type directly, so the Weapon, SniperScope and
        // Bullet entries must exist; only a missing item id is tolerated and stored as null.
        Dictionary<PackageItemType, Dictionary<int, PackageItemInfo>> packageType2InfoDic = GamePlayData.Instance.packageType2InfoDic;
        _weapondInfo = packageType2InfoDic[PackageItemType.Weapon].ContainsKey(weaponId) ? packageType2InfoDic[PackageItemType.Weapon][weaponId] : null;
        _scopeInfo = packageType2InfoDic[PackageItemType.SniperScope].ContainsKey(scopeId) ? packageType2InfoDic[PackageItemType.SniperScope][scopeId] : null;
        _bulletInfo = packageType2InfoDic[PackageItemType.Bullet].ContainsKey(bulletId) ? packageType2InfoDic[PackageItemType.Bullet][bulletId] : null;
    }

    private void OnClickBuyBtn()
    {
        PurchaseManage.instance.BuyProduct(_specialGiftBoxProductId);
    }
    /// <summary>
    /// 购买成功
    /// </summary>
    private void BuySuccess()
    {
        PlayFabManager.instance.WritePlayerEvent(Analytics.settlementWeaponUpgrade);
        OnClickCloseBtn();
        // A missing item is sent as id 0, so a pack holding only a scope sends (0, scopeId, 0).
        GamePlayData.Instance.UpgradePackageId(_weapondInfo == null ? 0 : _weapondInfo.itemId, _scopeInfo == null ? 0 : _scopeInfo.itemId, _bulletInfo == null ? 0 : _bulletInfo.itemId);
        // Picks the first granted type in the order weapon, scope, bullet, falling back to Weapon
        // when nothing was granted.
        PackageItemType itemType = _weapondInfo != null ? PackageItemType.Weapon : _scopeInfo != null ? PackageItemType.SniperScope : _bulletInfo != null ? PackageItemType.Bullet : PackageItemType.Weapon;
        UIGameController.GetInstance().Push(UIType.Package);
        // targetGoodsType is set to Owned before UpdatePackageItemType, so the refresh uses the
        // owned list.
        UIWindowManager.GetInstance().GetWindow(UIType.Package).GetComponent<Package>().targetGoodsType = GoodsType.Owned;
        UIWindowManager.GetInstance().GetWindow(UIType.Package).GetComponent<Package>().UpdatePackageItemType(itemType);
    }

    private void OnClickCloseBtn()
    {
        UIGameController.GetInstance().Pop();
    }
    private void UpdateInfoShow()
    {
        Update3dModelShowModel();
    }
    private void Update3dModelShowModel()
    {
        // The same weapon, scope, bullet priority as BuySuccess; if all three are null, null is
        // passed on to the preview.
        PackageItemInfo _3dModelShowInfo = (this._weapondInfo != null ? this._weapondInfo : (this._scopeInfo != null ? this._scopeInfo : (this._bulletInfo != null ? this._bulletInfo : this._bulletInfo)));
        if (_show3Dmodel == null)
        {
            // CreateOrShow3DmodelCamera assigns _show3Dmodel before it calls UpdateInfoShow, so
            // this method runs once more with the camera set and the calls do not repeat.
            CreateOrShow3DmodelCamera();
        }
        _show3Dmodel.UpdateShow3DModelInfo(_3dModelShowInfo);
    }
    private void CreateOrShow3DmodelCamera()
    {
        if (_show3Dmodel == null)
        {
            // A Show3DModel already in the scene is reused rather than creating a second preview
            // camera.
            if (FindObjectOfType<Show3DModel>() == null)
            {
                _show3Dmodel = Instantiate(ResourceManager.GetInstance().Get3DModelCamera()).GetComponent<Show3DModel>();
                // Either way the camera is moved under the root of this window's parent.
                _show3Dmodel.transform.parent = transform.parent.root;
            }
            else
            {
                _show3Dmodel = FindObjectOfType<Show3DModel>();
                _show3Dmodel.transform.parent = transform.parent.root;
            }
        }
        _show3Dmodel.gameObject.SetActive(true);
        UpdateInfoShow();
    }
    private void Hide3DModelCamera()
    {
        if (_show3Dmodel != null)
        {
            _show3Dmodel.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 获取属性文本
    /// </summary>
    private string AddAttributeTypeToString(AddAttribute type)
    {
        // Entry 10 is the default, so Null, WinRewardAdd, LoseRewardAdd and any unlisted value
        // return the same text as Force; a missing key or language throws.
        string attributeStr = _stringTranslateDic[10].strings[_gameLanguage];
        switch (type)
        {
            case AddAttribute.Null:
                break;
            case AddAttribute.Force:
                attributeStr = _stringTranslateDic[10].strings[_gameLanguage];
                break;
            case AddAttribute.ReboundTime:
                attributeStr = _stringTranslateDic[42].strings[_gameLanguage];
                break;
            case AddAttribute.WindResistance:
                attributeStr = _stringTranslateDic[11].strings[_gameLanguage];
                break;
            case AddAttribute.Enlarge:
                attributeStr = _stringTranslateDic[12].strings[_gameLanguage];
                break;
            case AddAttribute.WinRewardAdd:
                break;
            case AddAttribute.LoseRewardAdd:
                break;
            default:
                break;
        }
        return attributeStr;
    }
}
