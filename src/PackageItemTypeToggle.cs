/*
 * A category tab of the package window. Turning it on broadcasts On_PackageItem_Type_Changed with
 * its PackageItemType, which Package uses to pick a plane and a currency sub-tab, and the label
 * and shadow colours follow the on or off state.
 */
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// 道具类型切换面板
/// </summary>
public class PackageItemTypeToggle : UnityEngine.MonoBehaviour 
{
    #region private member variables..
    private Toggle _packageItemToggle;
    [SerializeField]
    private PackageItemType _packageItemType;
    private bool _ison;
    private Text _contentTxt;
    private string _contentValue;
    private Color onColor = new Color(0.20392157f, 0.2f, 0.2f, 1);
    private Color offColor = new Color(1, 1, 1, 1);
    #endregion

    #region public variable...
    public Toggle PackageItemToggle { get { return _packageItemToggle; } }
    public PackageItemType GetPackageItemType {
        get { return _packageItemType; }
        private set { }
    }
    /// <summary>
    /// The handler runs only when the value differs from the stored one, so setting the same value
    /// again raises no event. The listener re-enters this setter after a Toggle change, but adds
    /// nothing because _ison already matches.
    /// </summary>
    public bool IsOn
    {
        get { return _ison; }
        set
        {
            if(_ison != value)
            {
                OnToggleValueChnagerd(value);
            }
            _ison = value;
            _packageItemToggle.isOn = value;
        }
    }
    #endregion

    #region map life-cycle function Awake, Update, Start, OnUpdate
    private void Awake()
    {
        _packageItemToggle = this.gameObject.GetComponent<Toggle>();
        _contentTxt = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_Content");
        _packageItemToggle.onValueChanged.AddListener(
            (isOn) =>
            {
                IsOn = isOn;
                AudioManager.instance.PlayEffect(SoundType.Sound_ToggleOn);
            }
            );
    }
    /// <summary>
    /// Only the label colour is restored from the stored state here; the shadow keeps whatever the
    /// last change set.
    /// </summary>
    private void OnEnable()
    {
        _contentTxt.color = IsOn ? onColor : offColor;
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
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<PackageItemType>("On_PackageItem_Type_Changed", _packageItemType);
            _contentTxt.color = onColor;
            _contentTxt.GetComponent<Shadow>().effectColor = new Color(0.97254902f, 0.97254902f, 0.97254902f, 0.50196081f);
        }
        else
        {
            _contentTxt.color = offColor; 
            _contentTxt.GetComponent<Shadow>().effectColor = new Color(0.07450981f, 0.07450981f, 0.07450981f, 0.07450981f);
        }
    }
    #endregion
}
