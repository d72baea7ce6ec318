/*
 * Shop window that creates one ShopItem per offer in three grids (diamond, coin and prop) and
 * passes window lifecycle changes on to each cell's particles. Awake finds the grids and sizes
 * their spacing from the screen width. Start then loads the item prefab and builds the cells.
 * ChangeContentParentTrans moves the content to a section by setting a fixed offset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPlane : UIBaseWindow
{
    /// <summary>
    /// Static handle set in Awake. The last awoken window wins, and this class never clears it.
    /// </summary>
    public static ShopPlane Instance = null;

    /// <summary>
    /// The starting value 20 is always replaced in Awake.
    /// </summary>
    private float gridLayoutSpaceX = 20;//实际设置间距

    private ShopItem _shopItemPrefab;
    private Transform _diamondGrid;
    private Transform _coinGrid;
    private Transform _propGrid;
    private Transform _parentTrans;
    private List<ShopItem> _shopitemList = new List<ShopItem>();

    private void Awake()
    {
        Instance = this;
        _parentTrans = GameUtility.FindDeepChild(gameObject, "Content");
        _diamondGrid = GameUtility.FindDeepChild(gameObject, "DiamondGrid");
        _coinGrid = GameUtility.FindDeepChild(gameObject, "CoinGrid");
        _propGrid = GameUtility.FindDeepChild(gameObject, "PropGrid");

        GridLayoutGroup coinGrid = _coinGrid.GetComponent<GridLayoutGroup>();
        // Splits the width left over after three cells into four equal gaps: left padding, two
        // between cells, and the right edge. For example, width 1080 with cells 300 wide gives
        // (1080 - 900) / 4 = 45.
        gridLayoutSpaceX = (GameConfig.realScreenWidth - coinGrid.cellSize.x * 3) / 4;
        // When the cells are wider than the screen, the gap comes out negative and its absolute
        // value is used instead. For example, width 1080 with 400-wide cells gives -30, which
        // becomes 30.
        gridLayoutSpaceX = gridLayoutSpaceX > 0 ? gridLayoutSpaceX : -gridLayoutSpaceX;
        coinGrid.spacing = new Vector2(gridLayoutSpaceX, 20);

        coinGrid.padding.left = (int)(gridLayoutSpaceX);
        // All three grids use the gap worked out from the coin grid's cell size.
        _diamondGrid.GetComponent<GridLayoutGroup>().spacing = new Vector2(gridLayoutSpaceX, 20);
        _propGrid.GetComponent<GridLayoutGroup>().spacing = new Vector2(gridLayoutSpaceX, 20);

        _diamondGrid.GetComponent<GridLayoutGroup>().padding.left = (int)(gridLayoutSpaceX);
        _propGrid.GetComponent<GridLayoutGroup>().padding.left = (int)(gridLayoutSpaceX);
    }

    private void Start()
    {
        _shopItemPrefab = ResourceManager.GetInstance().GetShopItem();
        // Cells are built in Start, after Awake has found the grids and after the prefab is loaded
        // here.
        CreateItems();
    }

    private void Update()
    {

    }

    private void CreateItems()
    {
        _shopitemList.Clear();
        // Diamond and coin sections are capped at 6 cells, while prop lists are shown in full. A
        // sold type missing from the dictionary throws KeyNotFoundException.
        CreateItemPrefab(GamePlayData.Instance.shopBeSoldType2ShopItemInfoDic[ShopBeSoldType.Diamond], _diamondGrid,6);
        CreateItemPrefab(GamePlayData.Instance.shopBeSoldType2ShopItemInfoDic[ShopBeSoldType.Coin], _coinGrid,6);
        CreateItemPrefab(GamePlayData.Instance.shopBeSoldType2ShopItemInfoDic[ShopBeSoldType.Prop_Stamina], _propGrid);
        CreateItemPrefab(GamePlayData.Instance.shopBeSoldType2ShopItemInfoDic[ShopBeSoldType.Prop_NoWind], _propGrid);
        CreateItemPrefab(GamePlayData.Instance.shopBeSoldType2ShopItemInfoDic[ShopBeSoldType.Prop_Enlarge], _propGrid);
    }
    /// <summary>
    /// Jumps to a section through fixed y offsets: coin 0, diamond 750 and props 1370. Other types
    /// leave the position as it is.
    /// </summary>
    public void ChangeContentParentTrans(ShopBeSoldType type)
    {
        switch (type)
        {
            case ShopBeSoldType.Coin:
                _parentTrans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                break;
            case ShopBeSoldType.Diamond:
                _parentTrans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 750);
                break;
            case ShopBeSoldType.Prop_Stamina:
            case ShopBeSoldType.Prop_NoWind:
            case ShopBeSoldType.Prop_Enlarge:
                _parentTrans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1370);
                break;
        }
    }

    private void CreateItemPrefab(List<ShopItemInfo> itemInfoList, Transform parent,int totalNum = 0)
    {
        // A cap of 0 means all entries. A list of 8 with a cap of 6 makes 6 cells, and a cap above
        // the list's count is bounded by the loop.
        totalNum = totalNum == 0 ? itemInfoList.Count : totalNum;
        for (int i = 0; i < itemInfoList.Count; i++)
        {
            if (i<totalNum)
            {
                ShopItem item = Instantiate(_shopItemPrefab, parent);
                item.transform.localScale = Vector3.one;
                // Resets scale and the z rotation after parenting, keeping the x and y angles.
                item.transform.localEulerAngles = new Vector3(item.transform.localEulerAngles.x, item.transform.localEulerAngles.y, 0);
                item.Init(itemInfoList[i]);
                _shopitemList.Add(item);
            }
        }
    }

    /// <summary>
    /// Enable and enter both turn particles on, and exit and disable turn them off. Prop cells stay
    /// off in every case.
    /// </summary>
    public override void OnWindowEnable() 
    {
        SetParticleState(true);
        if (BottomButtonControl.Instance != null)
        {
            BottomButtonControl.Instance.CurrentUIType(UIType.ShopPlane);

        }
    }
    public override void OnWindowEnter()
    {
        SetParticleState(true);
        if (BottomButtonControl.Instance != null)
        {
            BottomButtonControl.Instance.CurrentUIType(UIType.ShopPlane);
        }
    }
    public override void OnWindowExit()
    {
        SetParticleState(false);
    }

    public override void OnWindwoDisable()
    {
        SetParticleState(false);
    }

    private void SetParticleState(bool isshow)
    {
        // Before Start has built the cells the list is empty, so this does nothing.
        foreach (var item in _shopitemList)
        {
            item.SetParticleState(isshow);
        }
    }
}
