/// <summary>
/// 商城道具信息
/// </summary>
public class ShopItemInfo {
    public int itemId;
    public string itemName;
    public float price;
    public int soldNum;
    public float awardNum;
    public string shopItemSpriteName;
    public AssetType costAsset;
    /// <summary>
    /// ArchiveData stores first-purchase flags only for Coin and Diamond. Any other value is
    /// ignored when setting and reads back as false.
    /// </summary>
    public ShopBeSoldType soldType;
    public bool isAlreadyBuyThis;
    public string productId;
}

/// <summary>
/// 请求数据
/// </summary>
public class Request
{
    public RequestType requesType;
    public string Id;
    public string message;
    /// <summary>
    /// DateTime is a struct, so a new Request holds DateTime.MinValue until this is set.
    /// </summary>
    public System.DateTime createdTime;
    public string fromId;
    public string fromName;
    public bool IsAskfor;
}

/// <summary>
/// 礼物数据
/// </summary>
public class Gift
{
    public string Id;
    public GiftType GiftType;
    public int Count;
    public string fromName;
    public string message;
    public bool isFromServer;
    public EmailMessageType emailMessageType;
    /// <summary>
    /// Stays null unless assigned, so invoking it on a Gift from either constructor throws.
    /// </summary>
    public System.Action messageCallBack;
    public EmailMessageContentType contentType;

    public Gift()
    {
    }

    /// <summary>
    /// Sets only type and count. Id, texts, flags, enums and callback keep their defaults.
    /// </summary>
    public Gift(GiftType giftType, int count)
    {
        GiftType = giftType;
        Count = count;
    }
}

/// <summary>
/// 幸运抽奖数据
/// </summary>
public class LuckDrawInfo
{
    public int num;
    public int weight;
    public LuckDrawRewrdType _itemType;
    public LuckDrawType _drawType;
}

/// <summary>
/// 国家码信息
/// </summary>
public class CountryCodeInfo
{
    /// <summary> 国家码 </summary>
    public string countryCode;
    /// <summary> 国家名 </summary>
    public string countryName;
    /// <summary> 地区码 </summary>
    public int phoneNumber;
    /// <summary> 时区 </summary>
    public float timeDifference;
    /// <summary> 该国家是否有排行榜 </summary>
    public bool isHasCountryLeaderboard;
}

/// <summary>
/// 游戏字符
/// </summary>
public class StringTranslate
{
    /// <summary>
    /// Each instance gets its own empty strings dictionary. Reading a language that was never added
    /// through the indexer throws KeyNotFoundException.
    /// </summary>
    public int id;
    public System.Collections.Generic.Dictionary<GameLanguage, string> strings =
        new System.Collections.Generic.Dictionary<GameLanguage, string>();
}
