/*
 * Shows the player's coin or diamond count in a child text, chosen by the serialized asset type,
 * and opens the shop from a child add button. The text is filled once in Start and again on every
 * "On_Asset_Num_Changed" event while the object is enabled, because OnEnable and OnDisable add and
 * remove that listener as a pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetItem : MonoBehaviour, EventListener
{
    private Text _numTxt;
    private Button _addBtn;
    [SerializeField]
    AssetType _assetType = AssetType.Coin;

    // Use this for initialization
    void Awake() {
        _numTxt = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_Num");
        _addBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "Button_Add");
        _numTxt.text = "0";
        EventTriggerListener.OnClickAddListener(_addBtn, OnClickAddBtn);
    }
	
	void Start () {
        UpdateAsset();
    }

    void OnEnable() {
        RegisterEvent();
    }

    void OnDisable ()
    {
        UnRegisterEvent();
    }

    void Update() {

    }

    void UpdateAsset() {
        // While offline the label keeps its last value, which is "0" if it was never filled.
        if (GamePlayData.Instance.IsOffline)
        {
            return;
        }
        // Any asset type other than Coin or Diamond leaves the text unchanged.
        switch (_assetType)
        {
            case AssetType.Coin:
                _numTxt.text = GamePlayData.Instance.CurrentCoinNum + string.Empty;
                break;
            case AssetType.Diamond:
                _numTxt.text = GamePlayData.Instance.CurrentDiamondNum + string.Empty;
                break;
        }
    }

    public void RegisterEvent() {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Asset_Num_Changed", UpdateAsset);
    }

    public void UnRegisterEvent() {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Asset_Num_Changed", UpdateAsset);
    }

    void OnClickAddBtn() {
        if (BottomButtonControl.Instance != null)
        {
            BottomButtonControl.Instance.CurrentButtonIndex = 5;
        }
        // Pushes the shop window, then switches its content to coins for a coin item and to
        // diamonds for any other asset type.
        UIMainController.GetInstance().Push(UIType.ShopPlane );
        UIWindowManager.GetInstance().GetWindow(UIType.ShopPlane ).GetComponent<ShopPlane>().ChangeContentParentTrans(_assetType == AssetType.Coin ? ShopBeSoldType.Coin : ShopBeSoldType.Diamond);
    }

}
