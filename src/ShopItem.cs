/*
 * Shows one shop offer in a cell and carries out its purchase. Awake finds the child widgets by
 * name and wires the buy button. Init must run before any click or event handler, because they all
 * read _shopItemInfo. Coin and diamond prices go through ShopManager.Buy with a callback.
 * Real-money offers go to PurchaseManage.BuyProduct, and the result comes back through dispatcher
 * events that each cell filters by productId. BuySuccess grants the goods and opens a reward
 * window, and the first-buy event it raises makes each listening cell reread its tip state from
 * the archive.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopItem : MonoBehaviour {

    /// <summary>
    /// Price text width used for money offers, where no asset icon sits beside the price.
    /// </summary>
    [SerializeField] private float _totalPriceTxtWidth;
    /// <summary>
    /// Price text width used for coin or diamond prices, which leaves room for the cost icon.
    /// </summary>
    [SerializeField] private float _iconPriceTxtWidth;
    private Text _numTxt;
    private Text _priceTxt;
    private Button _buyBtn;
    private Image _iconImg;
    private Image _costImg;
    private Text _firstButTips;
    private Image _addRewardImg;
    private Text _addRewardTxt;
    private Text _oldNumTxt;
    private GameObject _particleObj;
    private ShopItemInfo _shopItemInfo;
    private Image shingingImg;
    /// <summary>
    /// True for the three prop sold types, which never show particles or the shining image.
    /// </summary>
    private bool isProp = false;

    private void Awake()
    {
        _numTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Num");
        _priceTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_CostNum");
        _iconImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Icon");
        _costImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_AssetIcon");
        _buyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_BuyBtn");
        _particleObj = GameUtility.FindDeepChild(gameObject, "Particle").gameObject;
        shingingImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Shining");
        _firstButTips = GameUtility.FindDeepChild<Text>(gameObject, "Text_FirsrtBuyTips");
        _addRewardImg= GameUtility.FindDeepChild<Image>(gameObject, "Image_AddReward");
        _addRewardTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_AddReward");
        _oldNumTxt= GameUtility.FindDeepChild<Text>(gameObject, "Text_OldNum");
        // Button clicks call OnClickBuyBtn with its default argument.
        EventTriggerListener.OnClickAddListener(_buyBtn, () => { OnClickBuyBtn(); }, true);
    }

    private void OnEnable()
    {
        // Listeners exist only while the cell is enabled, so a purchase result raised while the
        // cell is inactive is not handled by it. Every enabled cell receives every purchase event,
        // which is why the handlers compare productId.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_Purchase_Successed", OnMoneyPurchasedSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_Purchase_Failed", OnMoneyPurchaseFailed);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<bool>("Is_First_Buy_Shop_Item", SetFirstBuyState);

    }

    private void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_Purchase_Successed", OnMoneyPurchasedSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_Purchase_Failed", OnMoneyPurchaseFailed);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<bool>("Is_First_Buy_Shop_Item", SetFirstBuyState);
    }

    private void OnMoneyPurchasedSuccess(string productId)
    {
        // Only the cell showing the purchased product grants it. This needs Init to have run
        // first, or _shopItemInfo is null.
        if (productId==_shopItemInfo.productId)
        {
            Debug.LogError("OnMoneyPurchasedSuccess     " + productId);
            BuySuccess();
            // The analytics event is written after the goods are granted, keyed by the cost-money
            // tag and the product id.
            PlayFabManager.instance.WritePlayerEvent(Analytics.shopBuyCostMoney + "_" + productId);
        }
    }

    private void OnMoneyPurchaseFailed(string productId)
    {
        if (productId == _shopItemInfo.productId)
        {
            Debug.LogError("OnMoneyPurchaseFailed     " + productId);
            BuyFailed();
        }
    }

    private void Update()
    {

    }

    public void Init(ShopItemInfo shopItemInfo)
    {
        _shopItemInfo = shopItemInfo;
        // Shown amount is soldNum plus awardNum percent, with the bonus truncated to int. For
        // example, soldNum 200 and awardNum 10 give 200 + 20 = 220.
        _numTxt.text = (_shopItemInfo.soldNum + (int)(_shopItemInfo.soldNum * (_shopItemInfo.awardNum/100f))) + string.Empty;
        _oldNumTxt.text = _shopItemInfo.soldNum + string.Empty;
        // The base amount and the bonus badge appear only when the offer has a bonus.
        _oldNumTxt.gameObject.SetActive(_shopItemInfo.awardNum>0);
        _addRewardImg.gameObject.SetActive(_shopItemInfo.awardNum > 0);

        // With a bonus, the number box narrows to 156 and shifts 33 to the right. Without one, it
        // spans 220 at x 0.
        _numTxt.rectTransform.sizeDelta = _shopItemInfo.awardNum > 0 ? new Vector2(156, 41) : new Vector2(220, 41);
        _numTxt.rectTransform.anchoredPosition = _shopItemInfo.awardNum > 0 ? new Vector2(33, 119) : new Vector2(0, 119);

        bool isMoney = shopItemInfo.costAsset == AssetType.Money;
        // Money prices get an italic "US $" prefix through rich text and are centred. Asset prices
        // show the bare number, left-aligned next to the cost icon.
        _priceTxt.text = (isMoney ? "<i>US</i> $" : string.Empty) + _shopItemInfo.price;
        _priceTxt.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, isMoney ? _totalPriceTxtWidth : _iconPriceTxtWidth);
        _priceTxt.alignment = isMoney ? TextAnchor.MiddleCenter : TextAnchor.MiddleLeft;
        _costImg.gameObject.SetActive(!isMoney);

        if (!isMoney)
        {
            _costImg.sprite = ResourceManager.GetInstance().GeAssetCostSprite(shopItemInfo.costAsset);
        }
        _iconImg.sprite = ResourceManager.GetInstance().GetShopItemSprite(_shopItemInfo.shopItemSpriteName);
        // isProp is reset on each Init, so a cell reused with Init for another offer drops the
        // prop look.
        isProp = false;
        if (_shopItemInfo.soldType== ShopBeSoldType.Prop_Enlarge|| _shopItemInfo.soldType == ShopBeSoldType.Prop_NoWind ||_shopItemInfo.soldType == ShopBeSoldType.Prop_Stamina)
        {
            isProp = true;
        }
        // Props hide the shining image, and SetParticleState below keeps their particles off.
        shingingImg.gameObject.SetActive(!isProp);
        SetParticleState(true);
        // The flag passed in is not read. SetFirstBuyState takes the state from ArchiveData
        // instead.
        SetFirstBuyState(shopItemInfo.isAlreadyBuyThis);

    }

    public void SetParticleState(bool isShow)
    {
        // Props stay without particles whatever isShow is.
        _particleObj.gameObject.SetActive(isProp ? false : isShow);
    }

    /// <summary>
    /// Runs from Init and on the first-buy event. It overwrites isAlreadyBuyThis with the archived
    /// flag for this sold type, so every cell of that type updates after one first purchase.
    /// </summary>
    private void SetFirstBuyState(bool isShow)
    {
        _shopItemInfo.isAlreadyBuyThis = ArchiveData.GetInstance().GetShopItemFirstBuy(_shopItemInfo.soldType);
        // 第一次购买之后  不显示第一次购买itemTips
        _firstButTips.gameObject.SetActive(!_shopItemInfo.isAlreadyBuyThis && (_shopItemInfo.soldType==ShopBeSoldType.Coin||_shopItemInfo.soldType == ShopBeSoldType.Diamond));
        // Label for the bonus, for example awardNum 10 gives "+10%". It is set even when the bonus
        // badge is hidden.
        _addRewardTxt.text = "+" + _shopItemInfo.awardNum+"%";
    }
    /// <summary>
    /// isCareAboutFirstBuy is not read in this body. Asset types other than Coin, Diamond and Money
    /// do nothing.
    /// </summary>
    private void OnClickBuyBtn(bool isCareAboutFirstBuy = true)
    {
        switch (_shopItemInfo.costAsset)
        {
            case AssetType.Coin:
                // A price equal to the balance is enough, so price 100 with 100 coins proceeds. A
                // lower balance shows the not-enough dialog without calling ShopManager.
                if (_shopItemInfo.price <= GamePlayData.Instance.CurrentCoinNum)
                {
                    ShopManager.Instance.Buy(_shopItemInfo.costAsset, _shopItemInfo.price, (bool isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            BuySuccess();
                        }
                        else
                        {
                            BuyFailed();
                        }
                    });
                }
                else
                {
                    NotEnough();
                }
                break;
            case AssetType.Diamond:
                if (_shopItemInfo.price <= GamePlayData.Instance.CurrentDiamondNum)
                {
                    ShopManager.Instance.Buy(_shopItemInfo.costAsset, _shopItemInfo.price, (bool isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            BuySuccess();
                        }
                        else
                        {
                            BuyFailed();
                        }
                    });
                }
                else
                {
                    NotEnough();
                }
                break;
            case AssetType.Money:
                // No callback is given here. The outcome arrives later as the purchase success or
                // failed event handled above.
                PurchaseManage.instance.BuyProduct(_shopItemInfo.productId);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Order matters: the first-buy event rereads the archive into isAlreadyBuyThis (this cell listens
    /// too), so the grant below reads the flag as it was before this purchase, kept in isAlreadyBuy.
    /// </summary>
    private void BuySuccess()
    {
        bool isAlreadyBuy = _shopItemInfo.isAlreadyBuyThis;
        if (!_shopItemInfo.isAlreadyBuyThis)
        {
            ArchiveData.GetInstance().SetShopItemFirstBuy(_shopItemInfo.soldType);
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("Is_First_Buy_Shop_Item", true);
        }
        switch (_shopItemInfo.soldType)
        {
            case ShopBeSoldType.Unknown:
                break;
            case ShopBeSoldType.Coin:
                // A first purchase doubles soldNum and ignores the bonus. Later purchases add the
                // awardNum percent instead. With soldNum 200 and awardNum 10, the first purchase
                // gives 400 and later ones give 220. Only Coin and Diamond use this rule.
                int addCoin = isAlreadyBuy ? _shopItemInfo.soldNum + (int)(_shopItemInfo.soldNum * (_shopItemInfo.awardNum / 100f)) : _shopItemInfo.soldNum * 2;
                GamePlayData.Instance.AddCoinNum(addCoin);
                UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
                UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(addCoin,ShopBeSoldType.Coin,null,true);
                break;
            case ShopBeSoldType.Diamond:
                int addDiamond = isAlreadyBuy ? _shopItemInfo.soldNum + (int)(_shopItemInfo.soldNum * (_shopItemInfo.awardNum / 100f)) : _shopItemInfo.soldNum * 2;
                GamePlayData.Instance.AddDiamondNum(addDiamond);
                UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
                UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(addDiamond,ShopBeSoldType.Diamond,null,true);
                break;
            // Only the prop cases call ReduceAssetNum, which takes the price from the coin or
            // diamond balance. Props always get the bonus amount, with no first-buy doubling.
            case ShopBeSoldType.Prop_Stamina:
                PlayFabManager.instance.WritePlayerEvent(Analytics.useProp + "_Stamina");
                int staminNum = _shopItemInfo.soldNum + (int)(_shopItemInfo.soldNum * (_shopItemInfo.awardNum / 100f));
                GamePlayData.Instance.StaminPropNum += staminNum;
                AudioManager.instance.PlayEffect(SoundType.Sound_BuyItem);
                UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
                UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(staminNum,ShopBeSoldType.Prop_Stamina,null,true);
                ReduceAssetNum();
                break;
            case ShopBeSoldType.Prop_NoWind:
                PlayFabManager.instance.WritePlayerEvent(Analytics.useProp + "_NoWind");
                int noWindNum = _shopItemInfo.soldNum + (int)(_shopItemInfo.soldNum * (_shopItemInfo.awardNum / 100f));
                GamePlayData.Instance.NoWindPropNum += noWindNum;
                AudioManager.instance.PlayEffect(SoundType.Sound_BuyItem);
                ReduceAssetNum();
                UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
                UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(noWindNum,ShopBeSoldType.Prop_NoWind,null,true);
                break;
            case ShopBeSoldType.Prop_Enlarge:
                PlayFabManager.instance.WritePlayerEvent(Analytics.useProp + "_Enlarge");
                int enlargeNum = _shopItemInfo.soldNum + (int)(_shopItemInfo.soldNum * (_shopItemInfo.awardNum / 100f));
                GamePlayData.Instance.EnlargePropNum += enlargeNum;
                AudioManager.instance.PlayEffect(SoundType.Sound_BuyItem);
                ReduceAssetNum();
                UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
                UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(enlargeNum,ShopBeSoldType.Prop_Enlarge,null,true);
                break;
        }
    }

    /// <summary>
    /// Deducts the price, cast to int, by adding its negative. Money and other cost types leave all
    /// balances untouched.
    /// </summary>
    private void ReduceAssetNum()
    {
        switch (_shopItemInfo.costAsset)
        {
            case AssetType.Coin:
                GamePlayData.Instance.AddCoinNum(-(int)_shopItemInfo.price);
                break;
            case AssetType.Diamond:
                GamePlayData.Instance.AddDiamondNum(-(int)_shopItemInfo.price);
                break;
        }
    }

    /// <summary>
    /// The failure dialog appears only when UIMainController exists. Otherwise nothing is shown.
    /// </summary>
    private void BuyFailed()
    {
        if (UIMainController.GetInstance() != null)
        {
            UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, "Failed", "Buy Failed!", false);
        }
    }
    private void NotEnough()
    {
        if (UIMainController.GetInstance() != null)
        {
            UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, "Failed", "The Money Is Not Enough!", false);
        }
        else if (UIGameController.GetInstance() != null)
        {
            UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { }, "Failed", "The Money Is Not Enough!",true);
        }
    }
}
