/*
 * Drives the package window: category tabs, currency sub-tabs and a pooled grid of GoodsItem
 * entries, plus a 3D preview and buy/equip buttons for the selected item. The flow runs through
 * three events that are registered only while the window is enabled. A category toggle raises
 * On_PackageItem_Type_Changed; its handler switches a currency toggle on, which raises
 * On_Package_Goods_Type_Changed; that handler rebuilds the grid and turns the first entry on,
 * which raises On_Package_Selected_Changed. The selection handler stores the current info and
 * entry that the buy and equip buttons act on. Item lists come from the dictionary held by
 * GamePlayData, and ownership, equipment and balances are read from and written to GamePlayData.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Package : UIBaseWindow, EventListener
{
    private Show3DModel _show3Dmodel;
    /// <summary>
    /// 包裹面板物品项父物体的
    /// Transform
    /// </summary>
    private Transform _goodsItmeParentTrans;
    /// <summary>
    /// 各类包裹物品类型
    /// </summary>
    private Dictionary<PackageItemType, List<PackageItemInfo>> _packType2PackaItemInfo;
    /// <summary>
    /// 物品展柜时Toggle的Group
    /// </summary>
    private ToggleGroup _goodsItemGrid;
    /// <summary>
    /// 当前包裹物品选择列表类型
    /// </summary>
    [SerializeField]
    private PackageItemType _currentPackageItemType;
    /// <summary>
    /// Currency sub-tab whose items fill the grid; it is compared with the incoming type to decide
    /// whether a rebuild can be skipped.
    /// </summary>
    [SerializeField]
    private GoodsType _currentGoodsItemType;
    /// <summary>
    /// Prefab cloned by OnPackageGoodsTypeChanged whenever the pool is smaller than the filtered
    /// list.
    /// </summary>
    private GoodsItem _goodItemPrefab;
    /// <summary>
    /// 物品项
    /// </summary>
    [SerializeField]
    private List<PackageItemTypeToggle> _packItemTypeList = new List<PackageItemTypeToggle>();
    [SerializeField]
    private List<PackageGoodsItemTypeToggle> _packGoodsTypeList = new List<PackageGoodsItemTypeToggle>();
    /// <summary>
    /// Pool of grid entries. It only grows; entries beyond the current list are cleared and hidden,
    /// not destroyed.
    /// </summary>
    private List<GoodsItem> _showGoodsItemList = new List<GoodsItem>();
   
    /// <summary>
    /// Set by OnGoodsItemSelected and read by the buy and equip handlers and by
    /// UpdateShowModelBtnState, so those rely on an entry having been selected first.
    /// </summary>
    private PackageItemInfo _currentPackageItemInfo;
    private GoodsItem _currentGoodsItem;
    private Text _text_ModelPrice;
    private Image _image_ModelCostType;
    private Image Image_AddAttributeIcon;
    private Text Text_AddAttribute;
    private Text Text_AddAttributeNum;
    private Image Image_AddAttributeIcon2;
    private Text Text_AddAttribute2;
    private Text Text_AddAttributeNum2;
    private Button _buyBtn;
    private Button _equipBtn;
    private Image _image_Used;
    private Image _imgBg;
    /// <summary>
    /// 有道具的平面
    /// </summary>
    private Transform _propPlane;
    /// <summary>
    /// 没道具的平面
    /// </summary>
    private Transform _noPropPlane;
    private Button _quitPackageBtn;
    private Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _gameLanguage;
    /// <summary>
    /// Category that was current before the latest tab change. OnPackageGoodsTypeChanged compares
    /// it with the current category to decide whether a repeated currency may skip the rebuild.
    /// </summary>
    private PackageItemType _oldPackageType;
    /// <summary>
    /// 永久货币类型 
    /// </summary>
    [HideInInspector]
    public GoodsType targetGoodsType;

    /// <summary>
    /// Both toggle lists are filled from the direct children of their grid objects, in hierarchy
    /// order. The item dictionary is the same instance that GamePlayData holds, not a copy.
    /// </summary>
    private void Awake()
    {
        Transform packageGoodsTypeGrid = GameUtility.FindDeepChild(this.gameObject, "GoodsTypeGrid");
        foreach (Transform packGoodsTypItem in packageGoodsTypeGrid)
        {
            _packGoodsTypeList.Add(packGoodsTypItem.GetComponent<PackageGoodsItemTypeToggle>());
        }
        Transform packageTypeGrid = GameUtility.FindDeepChild(this.gameObject, "PackageTypeGrid");
        foreach (Transform packTypeItem in packageTypeGrid)
        {
            _packItemTypeList.Add(packTypeItem.GetComponent<PackageItemTypeToggle>());
        }
        _goodsItemGrid = GameUtility.FindDeepChild<ToggleGroup>(this.gameObject, "GoodsItemGrid");
        _text_ModelPrice = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_ModelPrice");
        _image_ModelCostType = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_ModelCostType");
        Image_AddAttributeIcon = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_AddAttributeIcon");
        Text_AddAttribute = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_AddAttribute");
        Text_AddAttributeNum = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_AddAttributeNum");
        Image_AddAttributeIcon2 = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_AddAttributeIcon2");
        Text_AddAttribute2 = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_AddAttribute2");
        Text_AddAttributeNum2 = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_AddAttributeNum2");
        _buyBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "Button_Buy");
        _equipBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "Button_Equip");
        _image_Used = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_Equipped");
        _packType2PackaItemInfo = GamePlayData.Instance.packType2PackaItemInfo;
        _goodItemPrefab = ResourceManager.GetInstance().GetGoodsItem();
        _propPlane = GameUtility.FindDeepChild(this.gameObject, "PropPlane");
        _noPropPlane = GameUtility.FindDeepChild(this.gameObject, "NoPropPlane");
        _quitPackageBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "Button_Quit");
        _imgBg = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_BG");
        // The quit button stays hidden unless WithQuitBtnPackage is called.
        _quitPackageBtn.gameObject.SetActive(false);
        EventTriggerListener.OnClickAddListener(_quitPackageBtn, OnClickQuitBtn, true);
        EventTriggerListener.OnClickAddListener(_equipBtn, OnClickEquipBtn, false);
        EventTriggerListener.OnClickAddListener(_buyBtn, OnClickBuyBtn, true);
    }
    /// <summary>
    /// The string table and language are read again on every enable. Events are registered at once,
    /// but the preview camera is set up through GameUtility.DelayTime after 0.01 seconds.
    /// </summary>
    private void OnEnable()
    {
        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;
        GameUtility.GetInstance().DelayTime(0.01f, () => { CreateOrShow3DmodelCamera(); }, false);
        RegisterEvent();
    }
    /// <summary>
    /// Every category toggle is turned off. PackageItemTypeToggle broadcasts only on a change, so
    /// this makes the next tab that is turned on raise the event again.
    /// </summary>
    private void OnDisable()
    {
        foreach (PackageItemTypeToggle toggle in _packItemTypeList)
        {
            toggle.IsOn = false;
        }
        Hide3DModelCamera();
        UnRegisterEvent();
    }

    private void Update()
    {

    }
    /// <summary>
    /// Shows the quit button and gives the background a partly transparent white tint.
    /// </summary>
    public void WithQuitBtnPackage()
    {
        _quitPackageBtn.gameObject.SetActive(true);
        _imgBg.color = new Color(1, 1, 1, 0.78431374f);
    }
    /// <summary>
    /// Writes the selected item's id into the GamePlayData slot for its category and plays a
    /// matching sound; other categories change no slot. Init then rereads the entry's owned and
    /// equipped flags, and the buttons follow. The forced refresh re-sorts the grid with equipped
    /// items first and selects the top entry.
    /// </summary>
    private void OnClickEquipBtn()
    {
        switch (_currentPackageItemInfo.packageType)
        {
            case PackageItemType.Weapon:
                GamePlayData.Instance.CurrentEquipWeaponId = _currentPackageItemInfo.itemId;
                AudioManager.instance.PlayEffect(SoundType.Sound_Use_Weapon);
                break;
            case PackageItemType.Bullet:
                GamePlayData.Instance.CurrentEquipBulletId = _currentPackageItemInfo.itemId;
                AudioManager.instance.PlayEffect(SoundType.Sound_Use_Bullet);
                break;
            case PackageItemType.SniperScope:
                GamePlayData.Instance.CurrentEquipScopeID = _currentPackageItemInfo.itemId;
                AudioManager.instance.PlayEffect(SoundType.Sound_Use_Scope);
                break;
            default:
                break;
        }
        _currentPackageItemInfo.isEquip = true;
        _currentGoodsItem.Init(_currentPackageItemInfo);
        UpdateShowModelBtnState();
        OnPackageGoodsTypeChanged(_currentGoodsItemType, true);
    }
    /// <summary>
    /// Pops this window from whichever controller exists, trying the in-game one first.
    /// </summary>
    private void OnClickQuitBtn()
    {
        if (UIGameController.GetInstance() != null)
        {
            UIGameController.GetInstance().Pop();
        }
        else if (UIMainController.GetInstance() != null)
        {
            UIMainController.GetInstance().Pop();
        }
    }
    /// <summary>
    /// The balance is taken from diamonds when the item costs diamonds, and from coins otherwise.
    /// In both outcomes a CommonSecondLevelMenu window is pushed, through Push on the in-game
    /// controller or HttpPush on the main one, and then filled with text from the string table.
    /// </summary>
    private void OnClickBuyBtn()
    {
        bool isBuySuccess = false;
        int curCost = _currentPackageItemInfo.costAssetType == AssetType.Diamond ? GamePlayData.Instance.CurrentDiamondNum : GamePlayData.Instance.CurrentCoinNum;
        if (curCost >= _currentPackageItemInfo.price)
        {
            if (UIGameController.GetInstance() != null)
            {
                UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
            }
            else if (UIMainController.GetInstance() != null)
            {
                UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
            }
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, _stringTranslateDic[43].strings[_gameLanguage], _stringTranslateDic[45].strings[_gameLanguage], true);
            isBuySuccess = true;
            // The price is deducted by adding its negative; for example, 300 coins and a price of
            // 120 leave 180.
            if (_currentPackageItemInfo.costAssetType == AssetType.Diamond)
            {
                GamePlayData.Instance.AddDiamondNum(-_currentPackageItemInfo.price);
            }
            else
            {
                GamePlayData.Instance.AddCoinNum(-_currentPackageItemInfo.price);
            }
            AudioManager.instance.PlayEffect(SoundType.Sound_BuyItem);
        }
        else
        {
            if (UIGameController.GetInstance() != null)
            {
                UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
            }
            else if (UIMainController.GetInstance() != null)
            {
                UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
            }
            // On failure, the dialog callback opens the shop on the tab for the item's currency,
            // but only when the main controller exists.
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(
                () => 
                {
                    if (UIMainController.GetInstance() != null)
                    {
                        UIMainController.GetInstance().Push(UIType.ShopPlane);
                        ShopBeSoldType shopBeSoldType = _currentPackageItemInfo.costAssetType == AssetType.Coin ? ShopBeSoldType.Coin : ShopBeSoldType.Diamond;
                        UIWindowManager.GetInstance().GetWindow(UIType.ShopPlane).GetComponent<ShopPlane>().ChangeContentParentTrans(shopBeSoldType);
                    }
                }
                , _stringTranslateDic[44].strings[_gameLanguage], _stringTranslateDic[46].strings[_gameLanguage], false);
            AudioManager.instance.PlayEffect(SoundType.Sound_Buy_Failed);
        }
        // Ownership is recorded before OnClickEquipBtn runs, so its Init call rereads the item as
        // owned and the buy button gives way. For each category, an analytics event named with the
        // item id is written through PlayFabManager.
        if (isBuySuccess)
        {
            switch (_currentPackageItemInfo.packageType)
            {
                case PackageItemType.Weapon:
                    GamePlayData.Instance.AddOwnedWeaponId(_currentPackageItemInfo.itemId);
                    PlayFabManager.instance.WritePlayerEvent(Analytics.buyPackageWeapon + "_" + _currentPackageItemInfo.itemId);
                    break;
                case PackageItemType.Bullet:
                    GamePlayData.Instance.AddOwnedBulletId(_currentPackageItemInfo.itemId);
                    PlayFabManager.instance.WritePlayerEvent(Analytics.buyPackageBullet + "_" + _currentPackageItemInfo.itemId);
                    break;
                case PackageItemType.SniperScope:
                    GamePlayData.Instance.AddOwnedScopeId(_currentPackageItemInfo.itemId);
                    PlayFabManager.instance.WritePlayerEvent(Analytics.buyPackageScope + "_" + _currentPackageItemInfo.itemId);
                    break;
                default:
                    break;
            }
            //应该是直接装备对应武器
            OnClickEquipBtn();
        }
    }
    /// <summary>
    /// 更新包裹类型
    /// </summary>
    public void UpdatePackageItemType(PackageItemType pit)
    {
        // Turns on only the toggle for pit. That toggle broadcasts only on a change, so the tab
        // event fires only when pit was not already on.
        foreach (PackageItemTypeToggle toggle in _packItemTypeList)
        {
            toggle.IsOn = toggle.GetPackageItemType == pit;
        }
    }
    /// <summary>
    /// Reuses the cached preview; otherwise it takes any Show3DModel already in the scene, and
    /// otherwise it creates one from ResourceManager. A found or created preview is moved under the
    /// root of this window's hierarchy.
    /// </summary>
    private void CreateOrShow3DmodelCamera()
    {
        if (_show3Dmodel == null)
        {
            if (UnityEngine.Object.FindObjectOfType<Show3DModel>() == null)
            {
                _show3Dmodel = UnityEngine.GameObject.Instantiate(ResourceManager.GetInstance().Get3DModelCamera()).GetComponent<Show3DModel>();
                _show3Dmodel.transform.parent = this.transform.parent.root;
            }
            else
            {
                _show3Dmodel = UnityEngine.Object.FindObjectOfType<Show3DModel>();
                _show3Dmodel.transform.parent = this.transform.parent.root;
            }
        }
        _show3Dmodel.gameObject.SetActive(true);
    }
    private void Hide3DModelCamera()
    {
        if (_show3Dmodel != null)
        {
            _show3Dmodel.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// A selection can arrive before the delayed setup from OnEnable has run, so the camera is
    /// created here if it is still missing.
    /// </summary>
    private void Update3dModelShowModel(PackageItemInfo pti)
    {
        if (_show3Dmodel == null)
        {
            CreateOrShow3DmodelCamera();
        }
        _show3Dmodel.UpdateShow3DModelInfo(pti);
    }
    /// <summary>
    /// Paired with UnRegisterEvent, which OnDisable calls, so the handlers are attached only while
    /// the window is enabled.
    /// </summary>
    public void RegisterEvent()
    {
        // 包裹界面标签栏切换
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<PackageItemType>("On_PackageItem_Type_Changed", OnPackageItemTypeChanged);
        // 货币子栏类型切换时
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<GoodsType, bool>("On_Package_Goods_Type_Changed", OnPackageGoodsTypeChanged);
        // 展柜物品项切换时
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<PackageItemInfo, GoodsItem>("On_Package_Selected_Changed", OnGoodsItemSelected);
    }
    public void UnRegisterEvent()
    {
        // 包裹界面标签栏切换
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<PackageItemType>("On_PackageItem_Type_Changed", OnPackageItemTypeChanged);
        // 货币子栏类型切换时
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<GoodsType, bool>("On_Package_Goods_Type_Changed", OnPackageGoodsTypeChanged);
        // 展柜物品项切换时
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<PackageItemInfo, GoodsItem>("On_Package_Selected_Changed", OnGoodsItemSelected);
    }
    /// <summary>
    /// 当切换物品选择项时回调
    /// </summary>
    /// <param name="pti"></param>
    /// <param name="goodsItem"></param>
    private void OnGoodsItemSelected(PackageItemInfo pti, GoodsItem goodsItem)
    {
        UnityEngine.Debug.Log("  OnGoodsItemSelected  " + pti.itemName);
        // Both the info and its entry are kept: buying and equipping act on the info, and
        // equipping re-inits the entry.
        _currentPackageItemInfo = pti;
        _currentGoodsItem = goodsItem;
        UpdateShowModelBtnState();
        Update3dModelShowModel(pti);
        _text_ModelPrice.text = pti.price + string.Empty;
        _image_ModelCostType.sprite = ResourceManager.GetInstance().GeAssetCostSprite(pti.costAssetType);
        // The first attribute is always read, so each item info needs at least one entry in both
        // _addAttributeList and _addAttributeNumList. The second row shows only when a second
        // attribute exists and reads index 1 of both lists.
        Text_AddAttributeNum.text = pti._addAttributeNumList[0] + "%";
        Text_AddAttribute.text = AddAttributeTypeToString(pti._addAttributeList[0]);
        Image_AddAttributeIcon.sprite = ResourceManager.GetInstance().GetAddAttributeSprite(pti._addAttributeList[0]);
        bool more1 = pti._addAttributeList.Count > 1;
        Image_AddAttributeIcon2.gameObject.SetActive(more1);
        if (more1)
        {
            Text_AddAttributeNum2.text = pti._addAttributeNumList[1] + "%";
            Text_AddAttribute2.text = AddAttributeTypeToString(pti._addAttributeList[1]);
            Image_AddAttributeIcon2.sprite = ResourceManager.GetInstance().GetAddAttributeSprite(pti._addAttributeList[1]);
        }
    }
    private string AddAttributeTypeToString(AddAttribute type)
    {
        // Returns the string under key 10 for Force, and also for Null, WinRewardAdd,
        // LoseRewardAdd and any other value. Only ReboundTime, WindResistance and Enlarge select
        // other keys.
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
    private void UpdateShowModelBtnState()
    {
        // The equipped state is reread from GamePlayData, while the owned state is the one last
        // stored on the info. Exactly one of the buy button, the equip button and the equipped
        // mark shows: for not owned, for owned but not equipped, and for owned and equipped.
        _currentPackageItemInfo.isEquip = GamePlayData.Instance.isEquiped(_currentPackageItemInfo);
        _buyBtn.gameObject.SetActive(!_currentPackageItemInfo.isOwned);
        _equipBtn.gameObject.SetActive(_currentPackageItemInfo.isOwned && !_currentPackageItemInfo.isEquip);
        _image_Used.gameObject.SetActive(_currentPackageItemInfo.isOwned && _currentPackageItemInfo.isEquip);
    }
    /// <summary>
    /// 当切换标签栏上的每一个道具类型时，此处做更新 显示列表的信息
    /// </summary>
    /// <param name="pti"></param>
    private void OnPackageItemTypeChanged(PackageItemType pti)
    {
        // The old category is saved so OnPackageGoodsTypeChanged can tell whether the category
        // really changed.
        _oldPackageType = _currentPackageItemType;
        _currentPackageItemType = pti;
        _noPropPlane.gameObject.SetActive(false);
        _propPlane.gameObject.SetActive(false);
        // Equip and Prop show the prop plane and leave the currency toggles alone. Other
        // categories show the currency plane and switch one currency sub-tab on, which triggers
        // the grid rebuild.
        if (pti == PackageItemType.Equip || pti == PackageItemType.Prop)
        {
            _propPlane.gameObject.SetActive(true);
        }
        else
        {
            _noPropPlane.gameObject.SetActive(true);
            foreach (PackageGoodsItemTypeToggle toggle in _packGoodsTypeList)
            {
                // targetGoodsType applies once and is reset below, so a caller sets it before
                // switching categories to open a chosen sub-tab; when it is Null, Coin is chosen.
                if (targetGoodsType != GoodsType.Null)
                {
                    toggle.IsOn = toggle.GetPackageGoodsItemType == targetGoodsType;
                }
                else
                {
                    toggle.IsOn = toggle.GetPackageGoodsItemType == GoodsType.Coin;
                }
            }
            targetGoodsType = GoodsType.Null;
        }
    }
    /// <summary>
    /// 当切换子项类型的货币栏上的每一个道具类型时，此处做更新 显示列表的信息
    /// 比如现金
    /// </summary>
    /// <param name="gt"></param>
    private void OnPackageGoodsTypeChanged(GoodsType gt, bool isMastRefresh = false)
    {
        // The rebuild is skipped only when the call is not forced, the currency is the current
        // one, and the latest category change kept the category it already had. For example, after
        // a reopen the same category is toggled on again; in that case the first entry is only
        // reselected.
        if (!isMastRefresh && _currentGoodsItemType == gt && _currentPackageItemType == _oldPackageType)
        {
            _showGoodsItemList[0].IsOn = true;
            return;
        }
        _currentGoodsItemType = gt;
        foreach (GoodsItem item in _showGoodsItemList)
        {
            item.Clear();
        }
        // Non-Owned sub-tabs match items whose cost currency equals the sub-tab cast to AssetType,
        // so those GoodsType values must share their numbers with AssetType. The Owned sub-tab
        // takes items whose stored isOwned flag is set.
        List<PackageItemInfo> list = new List<PackageItemInfo>();
        foreach (PackageItemInfo pif in _packType2PackaItemInfo[_currentPackageItemType])
        {
            if (_currentGoodsItemType != GoodsType.Owned && pif.costAssetType == (AssetType)_currentGoodsItemType)
            {
                list.Add(pif);
            }
            if (_currentGoodsItemType == GoodsType.Owned && pif.isOwned)
            {
                list.Add(pif);
            }
            // isEquip is refreshed for every item in the category, listed or not, so the sort
            // below sees current values.
            pif.isEquip = GamePlayData.Instance.isEquiped(pif);
        }
        // The comparator's first argument is named p2, so a negative result puts p2 first. With
        // CompareTo results of -1, 0 or 1, each weight exceeds the sum of all lower ones (10 >
        // 5+2+1), so the keys rank strictly: equipped, then owned, then lower cost currency value,
        // then lower price. Example: p2 is equipped at 500 and p1 unequipped at 100, both owned
        // with the same currency; -10 + 0 + 0 + 1 = -9, so p2 comes first.
        list.Sort(
            (p2, p1) =>
            {
                return 10 * p1.isEquip.CompareTo(p2.isEquip) + 5 * p1.isOwned.CompareTo(p2.isOwned) + 2 * p2.costAssetType.CompareTo(p1.costAssetType) + p2.price.CompareTo(p1.price);
            }
            );
        // The pool grows to the list size, and each new entry joins the grid's ToggleGroup so only
        // one entry can be on.
        for (int i = _showGoodsItemList.Count; i < list.Count; i++)
        {
            GoodsItem item = GameObject.Instantiate(_goodItemPrefab, _goodsItemGrid.transform);
            item.gameObject.GetComponent<Toggle>().group = _goodsItemGrid;
            _showGoodsItemList.Add(item);
        }
        bool isSelected = true;
        for (int i = 0; i < list.Count; i++)
        {
            _showGoodsItemList[i].gameObject.SetActive(true);
            _showGoodsItemList[i].Init(list[i]);
        }
        // Turning the first entry on broadcasts the selection, which fills the detail panel and
        // the preview.
        if (isSelected && _showGoodsItemList.Count > 0)
        {
            _showGoodsItemList[0].IsOn = true;
        }
    }
    
    private void SortGoodsItem()
    {
    }
    /// <summary>
    /// Also reports the Package UI type to BottomButtonControl when that instance exists.
    /// </summary>
    public override void OnWindowEnter()
    {
        base.OnWindowEnter();
        if (BottomButtonControl.Instance != null)
        {
            BottomButtonControl.Instance.CurrentUIType(UIType.Package);
        }
    }
}
