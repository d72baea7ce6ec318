/*
 * Each instance is one selectable entry in the package item grid. Init copies the item's owned and
 * equipped state from GamePlayData into the item info, then fills in the price, the owned label,
 * the cost icon and the sprite. Turning the entry on broadcasts On_Package_Selected_Changed with
 * the info and the entry itself. Package listens for that event, keeps these entries in a pool,
 * and calls Clear to hide the unused ones.
 */
using UnityEngine.UI;
/// <summary>
/// 包裹界面物品显示项
/// </summary>
public class GoodsItem : UnityEngine.MonoBehaviour 
{
    #region private member variables..
    private Toggle _goodsItemToggle;
    private Image _goodsSpriteImg;
    private Image _goodsSellTypeImg;
    private Text _priceTxt;
    private Text _isOwedTxt;
    /// <summary>
    /// Info shown by this entry. Init sets it and the selection event sends it, so Init must run
    /// before the entry is turned on.
    /// </summary>
    private PackageItemInfo _pif;
    private Text _equipTipsTxt;
    #endregion
    /// <summary>
    /// Only a change to true broadcasts; turning off is silent. _ison is stored before the Toggle
    /// is written, so the Toggle's callback sees no difference and does not run the setter a second
    /// time.
    /// </summary>
    public bool IsOn
    {
        get { return _ison; }
        set
        {
            if (value)
            {
                OnToggleValueChanged(value);
            }
            _ison = value;
            _goodsItemToggle.isOn = value;
        }
    }
    private bool _ison;

    #region map life-cycle function Awake, Update, Start, OnUpdate
    private void Awake()
    {
        _isOwedTxt = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_Owened");
        _goodsSpriteImg = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_ItemSprite");
        _goodsSellTypeImg = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_CostType");
        _priceTxt = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_Price");
        _equipTipsTxt = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_EquipTips");
        _goodsItemToggle = this.gameObject.GetComponent<Toggle>();
        // User clicks reach IsOn through this listener and play the toggle sound; changes made by
        // code through IsOn do not play it.
        _goodsItemToggle.onValueChanged.AddListener(
            (ison) => 
            {
                // A change made through IsOn has already stored _ison, so it is not handled again.
                if (ison != _ison)
                {
                    IsOn = ison;
                    AudioManager.instance.PlayEffect(SoundType.Sound_ToggleOn);
                }
            }
            );
    }

    private void Update()
    {
    }
    #endregion

    #region function...
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="pif"></param>
    public void Init(PackageItemInfo pif)
    {
        _pif = pif;
        // These flags are written into the shared info object, so Package's Owned filter and its
        // sort see the refreshed values.
        _pif.isOwned = GamePlayData.Instance.isOwned(pif);
        _pif.isEquip = GamePlayData.Instance.isEquiped(pif);
        _isOwedTxt.gameObject.SetActive(pif.isOwned);
        _goodsSellTypeImg.gameObject.SetActive(!pif.isOwned);
        _equipTipsTxt.gameObject.SetActive(pif.isEquip);
        _priceTxt.text = pif.price + string.Empty;
        _goodsSpriteImg.sprite = ResourceManager.GetInstance().GetPackageItemSprite(pif.spriteName);
        _goodsSellTypeImg.sprite = ResourceManager.GetInstance().GeAssetCostSprite(pif.costAssetType);
    }
   
    public void Clear()
    {
        this.IsOn = false;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 改变
    /// </summary>
    /// <param name="isOn"></param>
    private void OnToggleValueChanged(bool isOn)
    {
        if (isOn)
        {
            UnityEngine.Debug.Log("OnToggleValueChanged    " + _pif.itemName);
            // 广播当前选中物品类型信息
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<PackageItemInfo, GoodsItem>("On_Package_Selected_Changed", _pif ,this);
        }
    }
    #endregion
}
