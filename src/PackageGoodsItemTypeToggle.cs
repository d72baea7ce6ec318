/*
 * A currency sub-tab in the package window. Turning it on broadcasts On_Package_Goods_Type_Changed
 * with its GoodsType and a false force flag, which makes Package rebuild or reselect its grid. Its
 * label switches between a dark on colour and a light off colour, each with a matching shadow.
 */
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// 货币类型
/// </summary>
public class PackageGoodsItemTypeToggle : UnityEngine.MonoBehaviour 
{
    #region private member variables..
    private Toggle _packageGoodsItemToggle;
    [SerializeField]
    private GoodsType _packageGoodsItemType;
    private bool _ison;
    private Text _contentTxt;
    private string _contentValue;
    private Color onColor = new Color(0.20392157f, 0.2f, 0.2f, 1);
    private Color offColor = new Color(0.9098039f, 0.9098039f, 0.9098039f, 1);
    #endregion

    #region public variable...
    public Toggle PackageGoodsItemToggle { get { return _packageGoodsItemToggle; } }
    public GoodsType GetPackageGoodsItemType
    {
        get { return _packageGoodsItemType; }
        private set { }
    }
    /// <summary>
    /// The handler runs on every set, even when the value is unchanged, so Package can switch an
    /// already-on sub-tab on again and still get the event. When a set changes the Toggle, its
    /// listener re-enters this setter, so the handler and the broadcast run a second time.
    /// </summary>
    public bool IsOn
    {
        get { return _ison; }
        set
        {
            OnToggleValueChnagerd(value);
            _ison = value;
            _packageGoodsItemToggle.isOn = value;
        }
    }
    #endregion

    #region map life-cycle function Awake, Update, Start, OnUpdate
    private void Awake()
    {
        _packageGoodsItemToggle = this.gameObject.GetComponent<Toggle>();
        _packageGoodsItemToggle.onValueChanged.AddListener(
            (isOn) =>
            {
                IsOn = isOn;
                AudioManager.instance.PlayEffect(SoundType.Sound_ToggleOn);
            }
            );
        _contentTxt = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_Content");
        // The label starts in the off colour until the toggle is first turned on.
        _contentTxt.color = offColor;
    }
    private void Update()
    {

    }
    #endregion

    #region function...
    private void OnToggleValueChnagerd(bool isOn)
    {
        if (isOn)
        {
            // 广播当前选中物品类型信息
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<GoodsType, bool>("On_Package_Goods_Type_Changed", _packageGoodsItemType, false);
            _contentTxt.color = onColor;
            _contentTxt.GetComponent<Shadow>().effectColor = new Color(1, 1, 1, 0.50196081f);
            _contentTxt.GetComponent<Shadow>().effectDistance = new Vector2(2, -2);
        }
        else
        {
            _contentTxt.color = offColor;
            _contentTxt.GetComponent<Shadow>().effectColor = new Color(0f, 0f, 0f, 0.50196081f);
              _contentTxt.GetComponent<Shadow>().effectDistance = new Vector2(1, -1);

        }
    }
    #endregion
}
