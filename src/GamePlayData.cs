using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The player's data and the game's rules. A component of the LoadingOnce view, which is
/// DontDestroyOnLoad, so one instance lives across scenes. Player state is kept in PlayerPrefs
/// through ArchiveData; the config tables are read from SniperShootData by InitConfigData.
/// </summary>
public class GamePlayData : MonoBehaviour
{
    public static GamePlayData Instance = null;

    void Awake()
    {
        Instance = this;
    }

    #region 货币和道具

    /// <summary>
    /// Every change of coins or diamonds raises On_Asset_Num_Changed for the counters.
    /// </summary>
    public int CurrentCoinNum { get { return ArchiveData.GetInstance().GetCurrentCoinNum(); } }

    public int CurrentDiamondNum { get { return ArchiveData.GetInstance().GetCurrentDiamonNum(); } }

    /// <summary>
    /// Adds a signed amount: rewards are positive, costs negative. ArchiveData stores a negative
    /// total as 0. The coin total is also the score of the coin leaderboard.
    /// </summary>
    public void AddCoinNum(int num)
    {
        ArchiveData.GetInstance().SetCurrentCoinNum(CurrentCoinNum + num);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Asset_Num_Changed");
        if (PlayFabManager.instance != null)
        {
            PlayFabManager.instance.UpdatePlayerStatistics(CurrentCoinNum);
        }
    }

    public void AddDiamondNum(int num)
    {
        ArchiveData.GetInstance().SetCurrentDiamonNum(CurrentDiamondNum + num);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Asset_Num_Changed");
    }

    public int EnlargePropNum
    {
        get { return ArchiveData.GetInstance().GetCurrentEnlargePropNum(); }
        set { ArchiveData.GetInstance().SetCurrentEnlargePropNum(value); PropNumChanged(); }
    }

    public int NoWindPropNum
    {
        get { return ArchiveData.GetInstance().GetCurrentNoWindPropNum(); }
        set { ArchiveData.GetInstance().SetCurrentNoWindPropNum(value); PropNumChanged(); }
    }

    public int StaminPropNum
    {
        get { return ArchiveData.GetInstance().GetCurrentStaminPropNum(); }
        set { ArchiveData.GetInstance().SetCurrentStaminPropNum(value); PropNumChanged(); }
    }

    void PropNumChanged()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Prop_Num_Changed");
    }

    #endregion

    #region 红心

    public int RedHeartNum
    {
        get { return ArchiveData.GetInstance().GetRedHeartNum(); }
        set
        {
            ArchiveData.GetInstance().SetRedHeartNum(value);
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_RedHeart_Num_Changed");
        }
    }

    /// <summary>
    /// Seconds on the same clock as the free-coin and lucky-draw dates (GameUtility.ConvertDateTimeInt),
    /// read once and then moved on by the game's own time (realtimeSinceStartup), so that hearts come
    /// back with the time the game runs.
    /// </summary>
    int NowSeconds()
    {
        if (_startSeconds == 0)
        {
            _startSeconds = GameUtility.ConvertDateTimeInt(DateTime.Now) - (int)Time.realtimeSinceStartup;
        }
        return _startSeconds + (int)Time.realtimeSinceStartup;
    }

    int _startSeconds;

    /// <summary>
    /// Takes one heart. The regain clock (RedHeartLoseTime) starts when a full stock is first
    /// spent; while below the maximum it keeps running.
    /// </summary>
    public void SpentRedHeart()
    {
        CheckRedHeartAddNum();
        if (RedHeartNum >= GameConfig.redHeartNum)
        {
            ArchiveData.GetInstance().SetRedHeartLoseTime(NowSeconds().ToString());
        }
        RedHeartNum = RedHeartNum - 1;
    }

    /// <summary>
    /// Adds one heart for every toAddRedHeartTimeSpent seconds since RedHeartLoseTime, never above
    /// GameConfig.redHeartNum. The part of a period already waited is kept; a full stock stops the
    /// clock ("0").
    /// </summary>
    public void CheckRedHeartAddNum()
    {
        int heartNum = RedHeartNum;
        if (heartNum >= GameConfig.redHeartNum)
        {
            if (ArchiveData.GetInstance().GetRedHeartLoseTime() != "0")
            {
                ArchiveData.GetInstance().SetRedHeartLoseTime("0");
            }
            return;
        }
        int now = NowSeconds();
        int loseTime = int.Parse(ArchiveData.GetInstance().GetRedHeartLoseTime());
        if (loseTime <= 0)
        {
            ArchiveData.GetInstance().SetRedHeartLoseTime(now.ToString());
            return;
        }
        int addNum = (int)((now - loseTime) / GameConfig.toAddRedHeartTimeSpent);
        if (addNum <= 0)
        {
            return;
        }
        // The clock is stored before the count, because the change event polls this method again.
        if (heartNum + addNum >= GameConfig.redHeartNum)
        {
            ArchiveData.GetInstance().SetRedHeartLoseTime("0");
            RedHeartNum = GameConfig.redHeartNum;
        }
        else
        {
            ArchiveData.GetInstance().SetRedHeartLoseTime((loseTime + (int)(addNum * GameConfig.toAddRedHeartTimeSpent)).ToString());
            RedHeartNum = heartNum + addNum;
        }
    }

    #endregion

    #region 语言和配置表

    public GameLanguage gameLanguage = GameLanguage.English;

    public Dictionary<int, StringTranslate> StringTranslateDic { get; } = new Dictionary<int, StringTranslate>();

    public List<GameLittleTips> littleTipsList { get; } = new List<GameLittleTips>();

    public Dictionary<string, CountryCodeInfo> countryCodeDic { get; } = new Dictionary<string, CountryCodeInfo>();

    /// <summary>
    /// Names (not codes) of the countries that have their own leaderboard.
    /// </summary>
    public List<string> ownedCountryLeaderboardCountryList { get; } = new List<string>();

    public Dictionary<int, LocalGameLevelInfo> level2LevelInfo { get; } = new Dictionary<int, LocalGameLevelInfo>();

    public List<ClassicLevelInfo> classicLevelInfoList { get; } = new List<ClassicLevelInfo>();

    public Dictionary<ShopBeSoldType, List<ShopItemInfo>> shopBeSoldType2ShopItemInfoDic { get; } = new Dictionary<ShopBeSoldType, List<ShopItemInfo>>();

    public Dictionary<PackageItemType, List<PackageItemInfo>> packType2PackaItemInfo { get; } = new Dictionary<PackageItemType, List<PackageItemInfo>>();

    public Dictionary<PackageItemType, Dictionary<int, PackageItemInfo>> packageType2InfoDic { get; } = new Dictionary<PackageItemType, Dictionary<int, PackageItemInfo>>();

    public List<LuckDrawInfo> _luckDrawDailyInfoList { get; } = new List<LuckDrawInfo>();

    public List<LuckDrawInfo> _luckDrawLowerSpentInfoList { get; } = new List<LuckDrawInfo>();

    List<ComputerPlayerInfo> _computerPlayerList = new List<ComputerPlayerInfo>();

    /// <summary>
    /// Loading step 1: reads the config tables from the database DbManager opened, then moves the
    /// loading on. The containers are refilled in place, so windows holding them see a reload.
    /// </summary>
    public void InitConfigData()
    {
        SQLiteDB db = LoadingOnces.Instance.dbManager.SqlDbManager();

        StringTranslateDic.Clear();
        SQLiteQuery q = new SQLiteQuery(db, "SELECT * FROM StringTranslate;");
        while (q.Step())
        {
            StringTranslate st = new StringTranslate();
            st.id = q.GetInteger("id");
            st.strings[GameLanguage.English] = q.GetString("english");
            st.strings[GameLanguage.Chinese] = q.GetString("chinese");
            StringTranslateDic[st.id] = st;
        }
        q.Release();

        littleTipsList.Clear();
        q = new SQLiteQuery(db, "SELECT * FROM LittleTips ORDER BY id;");
        while (q.Step())
        {
            littleTipsList.Add(new GameLittleTips() { id = q.GetInteger("id"), chineseTips = q.GetString("chineseTips"), englishTips = q.GetString("englishTips") });
        }
        q.Release();

        countryCodeDic.Clear();
        ownedCountryLeaderboardCountryList.Clear();
        q = new SQLiteQuery(db, "SELECT * FROM CountryCode;");
        while (q.Step())
        {
            CountryCodeInfo cci = new CountryCodeInfo();
            cci.countryCode = q.GetString("countryCode");
            cci.countryName = q.GetString("countryName");
            cci.phoneNumber = q.GetInteger("phoneNumber");
            cci.timeDifference = q.GetFloat("timeDifference");
            cci.isHasCountryLeaderboard = q.GetInteger("isHasCountryLeaderboard") == 1;
            countryCodeDic[cci.countryCode] = cci;
            if (cci.isHasCountryLeaderboard)
            {
                ownedCountryLeaderboardCountryList.Add(cci.countryName);
            }
        }
        q.Release();

        _computerPlayerList.Clear();
        q = new SQLiteQuery(db, "SELECT * FROM ComputerPlayer;");
        while (q.Step())
        {
            _computerPlayerList.Add(new ComputerPlayerInfo() { playerName = q.GetString("playerName"), country = q.GetString("country") });
        }
        q.Release();

        level2LevelInfo.Clear();
        q = new SQLiteQuery(db, "SELECT * FROM SingleLevel ORDER BY levelIndex;");
        while (q.Step())
        {
            LocalGameLevelInfo lgi = new LocalGameLevelInfo();
            lgi.levelIndex = q.GetInteger("levelIndex");
            lgi.sceneName = q.GetString("sceneName");
            lgi.targetRunPrefabName = q.GetString("targetRunPrefabName");
            lgi.targetTotalScore = q.GetInteger("targetTotalScore");
            lgi.eachStarTargetScore = ToIntList(q.GetString("eachStarTargetScore")).ToArray();
            lgi.targetDistance = ToIntList(q.GetString("targetDistance"));
            lgi.totalBulletNum = q.GetInteger("totalBulletNum");
            foreach (string s in q.GetString("windPower").Split(','))
            {
                lgi.windPower.Add(float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
            }
            level2LevelInfo[lgi.levelIndex] = lgi;
        }
        q.Release();

        classicLevelInfoList.Clear();
        q = new SQLiteQuery(db, "SELECT * FROM ClassicLevel ORDER BY levelIndex;");
        while (q.Step())
        {
            ClassicLevelInfo cli = new ClassicLevelInfo();
            cli.index = q.GetInteger("levelIndex");
            cli.sceneName = q.GetString("sceneName");
            cli.targetName = q.GetString("targetName");
            cli.distance = q.GetInteger("distance");
            cli.costNum = q.GetInteger("costNum");
            cli.computerNum = q.GetInteger("computerNum");
            cli.windPower = q.GetFloat("windPower");
            cli.AIRoundNumProbability = ToIntList(q.GetString("AIRoundNumProbability"));
            classicLevelInfoList.Add(cli);
        }
        q.Release();

        // Every sold type has a list, empty or not: the shop looks each one up.
        shopBeSoldType2ShopItemInfoDic.Clear();
        foreach (ShopBeSoldType t in Enum.GetValues(typeof(ShopBeSoldType)))
        {
            shopBeSoldType2ShopItemInfoDic[t] = new List<ShopItemInfo>();
        }
        q = new SQLiteQuery(db, "SELECT * FROM ShopItem ORDER BY itemId;");
        while (q.Step())
        {
            ShopItemInfo sii = new ShopItemInfo();
            sii.itemId = q.GetInteger("itemId");
            sii.itemName = q.GetString("itemName");
            sii.price = q.GetFloat("price");
            sii.soldNum = q.GetInteger("soldNum");
            sii.awardNum = q.GetFloat("awardNum");
            sii.shopItemSpriteName = q.GetString("shopItemSpriteName");
            sii.costAsset = ToEnum<AssetType>(q.GetString("costAsset"));
            sii.soldType = ToEnum<ShopBeSoldType>(q.GetString("soldType"));
            sii.productId = q.GetString("productId");
            shopBeSoldType2ShopItemInfoDic[sii.soldType].Add(sii);
        }
        q.Release();

        packType2PackaItemInfo.Clear();
        packageType2InfoDic.Clear();
        ReadPackageTable(db, "PakkageWeapon", PackageItemType.Weapon);
        ReadPackageTable(db, "PakkageScope", PackageItemType.SniperScope);
        ReadPackageTable(db, "PakkageBullet", PackageItemType.Bullet);
        UpdateOwnedState();

        _luckDrawDailyInfoList.Clear();
        _luckDrawLowerSpentInfoList.Clear();
        q = new SQLiteQuery(db, "SELECT * FROM LuckDraw ORDER BY id;");
        while (q.Step())
        {
            LuckDrawInfo ldi = new LuckDrawInfo();
            ldi._drawType = ToEnum<LuckDrawType>(q.GetString("drawType"));
            ldi._itemType = ToEnum<LuckDrawRewrdType>(q.GetString("itemType"));
            ldi.num = q.GetInteger("num");
            ldi.weight = q.GetInteger("weight");
            (ldi._drawType == LuckDrawType.DailyLuckDraw ? _luckDrawDailyInfoList : _luckDrawLowerSpentInfoList).Add(ldi);
        }
        q.Release();

        LoadingOnces.Instance.AddLoadingStep();
    }

    void ReadPackageTable(SQLiteDB db, string table, PackageItemType type)
    {
        List<PackageItemInfo> list = new List<PackageItemInfo>();
        Dictionary<int, PackageItemInfo> dic = new Dictionary<int, PackageItemInfo>();
        SQLiteQuery q = new SQLiteQuery(db, "SELECT * FROM " + table + " ORDER BY itemId;");
        while (q.Step())
        {
            PackageItemInfo pif = new PackageItemInfo();
            pif.packageType = type;
            pif.itemId = q.GetInteger("itemId");
            pif.itemName = q.GetString("itemName");
            pif.unLockLevel = q.GetInteger("unLockLevel");
            pif.price = q.GetInteger("price");
            pif.costAssetType = ToEnum<AssetType>(q.GetString("costAssetType"));
            pif.spriteName = q.GetString("spriteName");
            pif.itemModelName = q.GetString("itemModelName");
            pif.computerWeight = q.GetInteger("computerWeight");
            foreach (string s in q.GetString("addAttribute").Split(','))
            {
                pif._addAttributeList.Add(ToEnum<AddAttribute>(s));
            }
            pif._addAttributeNumList = ToIntList(q.GetString("addAttributeNum"));
            list.Add(pif);
            dic[pif.itemId] = pif;
        }
        q.Release();
        packType2PackaItemInfo[type] = list;
        packageType2InfoDic[type] = dic;
    }

    static List<int> ToIntList(string str)
    {
        List<int> list = new List<int>();
        if (!string.IsNullOrEmpty(str))
        {
            foreach (string s in str.Split(','))
            {
                if (s.Trim().Length > 0)
                {
                    list.Add(int.Parse(s));
                }
            }
        }
        return list;
    }

    static T ToEnum<T>(string name) where T : struct
    {
        return (T)Enum.Parse(typeof(T), name.Trim());
    }

    public ComputerPlayerInfo GetComputerInfo()
    {
        return _computerPlayerList[UnityEngine.Random.Range(0, _computerPlayerList.Count)];
    }

    #endregion

    #region 账号和连接

    public bool IsOffline { get; set; }

    public bool IsRecollectInternet { get; set; }

    public bool IsGoogleLoginIn { get; set; }

    public bool IsLoginGoogleInLobby { get; set; }

    public bool IsHasCountryLeaderboard { get; set; }

    /// <summary>
    /// 0 or less is unranked.
    /// </summary>
    public int SelfGlobalRank { get; set; }

    public int SelfCountryRank { get; set; }

    /// <summary> Photon region from the title data "GameTargetServer". </summary>
    public string targetServerName { get; set; }

    PlayFabPlayerInfo _selfPlayFabInfo = new PlayFabPlayerInfo();

    /// <summary>
    /// Never null: callers change the returned info and hand it back through SetSelfPlayFabInfo.
    /// </summary>
    public PlayFabPlayerInfo GetSelfPlayFabInfo()
    {
        return _selfPlayFabInfo;
    }

    public void SetSelfPlayFabInfo(PlayFabPlayerInfo info)
    {
        _selfPlayFabInfo = info;
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_PlayFab_PlayferInfo_Changed");
    }

    #endregion

    #region 广告和评分

    public bool IsJustShowChartboostInternal { get; set; }

    public bool IsJustShowChartboostRewardVideo { get; set; }

    /// <summary>
    /// Results windows created so far (Settlement.Awake counts them).
    /// </summary>
    public int InGamePlayTimes { get; set; }

    /// <summary>
    /// Title data: below MiddleSingleLevel a single-level interstitial comes every
    /// MInThanTargetLevelPlayTimes results, from it on every MaxThanTargetLevelPlayTimes.
    /// </summary>
    public int MiddleSingleLevel { get; set; }

    public int MInThanTargetLevelPlayTimes { get; set; } = GameConfig.interAdsToVideoAdsPer;

    public int MaxThanTargetLevelPlayTimes { get; set; } = GameConfig.interAdsToVideoAdsPer;

    public bool GetSingleLevelIsShowAds()
    {
        int per = CurrentSingleLevel < MiddleSingleLevel ? MInThanTargetLevelPlayTimes : MaxThanTargetLevelPlayTimes;
        return per > 0 && InGamePlayTimes % per == 0;
    }

    /// <summary>
    /// One interstitial every GameConfig.interAdsToVideoAdsPer results.
    /// </summary>
    public bool IsCanShowInternalVideo()
    {
        return InGamePlayTimes % GameConfig.interAdsToVideoAdsPer == 0;
    }

    /// <summary>
    /// Until the player has rated the game.
    /// </summary>
    public bool IsCanRatePlane()
    {
        return !ArchiveData.GetInstance().GetIsRateUs();
    }

    #endregion

    #region 单机关卡和模式

    GameMode _gameMode = GameMode.Unknown;

    public GameMode GetGameMode()
    {
        return _gameMode;
    }

    public void SetGameMode(GameMode mode)
    {
        _gameMode = mode;
    }

    /// <summary>
    /// The frontier level, 1-based: lower levels are passed, higher ones locked.
    /// </summary>
    public int CurrentSingleLevel { get { return ArchiveData.GetInstance().GetLocalLevelIndex(); } }

    public int TotalSingleLevel { get { return level2LevelInfo.Count; } }

    public int TargetLocalLevelIndex { get; set; }

    /// <summary>
    /// The level after the one just played, or the last level.
    /// </summary>
    public int NextTargetLevelIndex { get { return Math.Min(TargetLocalLevelIndex + 1, TotalSingleLevel); } }

    /// <summary>
    /// After a win: winning the frontier level opens the next one, up to the last level.
    /// </summary>
    public void AddLocalLevelIndex()
    {
        if (TargetLocalLevelIndex == CurrentSingleLevel && CurrentSingleLevel < TotalSingleLevel)
        {
            ArchiveData.GetInstance().SetLocalLevelIndex(CurrentSingleLevel + 1);
        }
    }

    /// <summary>
    /// Entry n - 1 is the (int)SingleLevelRecordType of level n, kept as ints joined by ','.
    /// </summary>
    public List<int> SingleLevelStarTypeList { get { return ToIntList(ArchiveData.GetInstance().GetSingleLevelStarState()); } }

    /// <summary>
    /// Keeps the best medal of a level (Gold 1 is best, Null 0 is none).
    /// </summary>
    public void UpdateSingleLevelStarState(int levelIndex, SingleLevelRecordType recordType)
    {
        List<int> list = SingleLevelStarTypeList;
        while (list.Count < levelIndex)
        {
            list.Add((int)SingleLevelRecordType.Null);
        }
        int old = list[levelIndex - 1];
        if (recordType != SingleLevelRecordType.Null && (old == (int)SingleLevelRecordType.Null || (int)recordType < old))
        {
            list[levelIndex - 1] = (int)recordType;
        }
        ArchiveData.GetInstance().SetSingleLevelStarState(string.Join(",", list));
    }

    public bool isGoNextLevel { get; set; }

    public bool networkToNext { get; set; }

    #endregion

    #region 经典关卡和结算

    public ClassicLevelInfo currentClassicLevelInfo { get; set; }

    /// <summary>
    /// The stake of the chosen classic level.
    /// </summary>
    public int netCurrentLevelCostNum { get { return currentClassicLevelInfo.costNum; } }

    /// <summary>
    /// Key = round from 1, value = {own, other}: ring totals, or from round 4 (the tie-break) the
    /// distances to the centre times 10000.
    /// </summary>
    public Dictionary<int, List<int>> roundScoreDict { get; private set; } = new Dictionary<int, List<int>>();

    public int roundNum { get; set; }

    public int SelfCurrentRoundScore { get; set; }

    public int OtherCurrentRoundScore { get; set; }

    public int SelfOneBulletShootScore { get; set; }

    public int ballonAddScore = 10;

    public int sacuerAddScoree = 10;

    public int sacuerAddScore_Circle = 10;

    public void ClearSettlement()
    {
        roundScoreDict = new Dictionary<int, List<int>>();
        roundNum = 0;
        SelfCurrentRoundScore = 0;
        OtherCurrentRoundScore = 0;
        SelfOneBulletShootScore = 0;
    }

    public void AddSettlementRoundScore(int selfScore, int otherScore)
    {
        roundScoreDict[roundScoreDict.Count + 1] = new List<int>() { selfScore, otherScore };
    }

    /// <summary>
    /// Cups as Settlement counts them: in rounds 1 to 3 the higher score wins, from round 4 the
    /// smaller distance wins, a negative own distance loses and a negative other one loses to a
    /// valid own one; a draw gives both a cup.
    /// </summary>
    void GetCupNum(out int selfCup, out int otherCup)
    {
        selfCup = 0;
        otherCup = 0;
        foreach (KeyValuePair<int, List<int>> pair in roundScoreDict)
        {
            int own = pair.Value[0];
            int other = pair.Value[1];
            int result = own == other ? 0 : (own > other ? 1 : -1);
            if (pair.Key > 3)
            {
                result = own < 0 ? -1 : other < 0 ? 1 : -result;
            }
            if (result >= 0) selfCup++;
            if (result <= 0) otherCup++;
        }
    }

    /// <summary>
    /// Three rounds are played; equal cups after them bring a tie-break round, again until one wins.
    /// </summary>
    public bool GetIsNeedBattleRound()
    {
        int selfCup, otherCup;
        GetCupNum(out selfCup, out otherCup);
        return roundScoreDict.Count >= 3 && selfCup == otherCup;
    }

    public bool GetIsGameEnd()
    {
        int selfCup, otherCup;
        GetCupNum(out selfCup, out otherCup);
        return roundScoreDict.Count >= 3 && selfCup != otherCup;
    }

    public bool GetIsSelfWin()
    {
        int selfCup, otherCup;
        GetCupNum(out selfCup, out otherCup);
        return selfCup > otherCup;
    }

    /// <summary>
    /// The winner takes the prize, twice the stake.
    /// </summary>
    public void BattleAddReward(bool isSelfWin)
    {
        if (isSelfWin)
        {
            AddCoinNum(netCurrentLevelCostNum * 2);
        }
    }

    public void AddNetWorkPlayTime(bool isSelfWin)
    {
        ArchiveData.GetInstance().SetNetworkPlayNum(NetworkPlayNum + 1);
        if (isSelfWin)
        {
            ArchiveData.GetInstance().SetNetworkWinNum(NetworkWinNum + 1);
        }
    }

    public int NetworkPlayNum { get { return ArchiveData.GetInstance().GetNetworkPlayNum(); } }

    public int NetworkWinNum { get { return ArchiveData.GetInstance().GetNetworkWinNum(); } }

    #endregion

    #region 对战玩家信息

    MatchPlayerInfo _selfMatchPlayerInfo = new MatchPlayerInfo();
    MatchPlayerInfo _networkMatchPlayerInfo = new MatchPlayerInfo();

    public MatchPlayerInfo GetSelfMatchPlayerInfo()
    {
        return _selfMatchPlayerInfo;
    }

    public void SetSelfMatchPlayerInfo(MatchPlayerInfo mpi)
    {
        _selfMatchPlayerInfo = mpi;
    }

    /// <summary>
    /// Never null: the Photon join fills the returned info in place.
    /// </summary>
    public MatchPlayerInfo GetNetworkMatchEnemyPlayerInfo()
    {
        return _networkMatchPlayerInfo;
    }

    public void SetNetworkMatchPlayerInfo(MatchPlayerInfo mpi)
    {
        _networkMatchPlayerInfo = mpi;
    }

    public void ClearMatchPlayerInfo()
    {
        _selfMatchPlayerInfo = new MatchPlayerInfo();
        _networkMatchPlayerInfo = new MatchPlayerInfo();
    }

    public bool IsNetworkPlayerLeavedTheGame { get; set; }

    public bool IsInAutoMatchPlane { get; set; }

    public bool isInRoomGame { get; set; }

    public LocalPlayer networkPlayer { get; set; }

    public LocalPlayer selfLocalPlayer { get; set; }

    #endregion

    #region 背包

    public int CurrentEquipWeaponId
    {
        get { return ArchiveData.GetInstance().GetCurrentPackageItmeId(PackageItemType.Weapon); }
        set { ArchiveData.GetInstance().SetCurrentPackageItemId(PackageItemType.Weapon, value); }
    }

    public int CurrentEquipScopeID
    {
        get { return ArchiveData.GetInstance().GetCurrentPackageItmeId(PackageItemType.SniperScope); }
        set { ArchiveData.GetInstance().SetCurrentPackageItemId(PackageItemType.SniperScope, value); }
    }

    public int CurrentEquipBulletId
    {
        get { return ArchiveData.GetInstance().GetCurrentPackageItmeId(PackageItemType.Bullet); }
        set { ArchiveData.GetInstance().SetCurrentPackageItemId(PackageItemType.Bullet, value); }
    }

    /// <summary>
    /// Owned ids of a type, kept by ArchiveData as ids joined by ',' ("1" at first).
    /// </summary>
    List<int> GetOwnedIdList(PackageItemType type)
    {
        switch (type)
        {
            case PackageItemType.Weapon:
                return ToIntList(ArchiveData.GetInstance().GetOwnWeaponIdList());
            case PackageItemType.SniperScope:
                return ToIntList(ArchiveData.GetInstance().GetOwnScopeIdList());
            case PackageItemType.Bullet:
                return ToIntList(ArchiveData.GetInstance().GetOwnBulletIdList());
        }
        return new List<int>();
    }

    void AddOwnedId(PackageItemType type, int id)
    {
        List<int> list = GetOwnedIdList(type);
        if (!list.Contains(id))
        {
            list.Add(id);
        }
        string value = string.Join(",", list);
        switch (type)
        {
            case PackageItemType.Weapon:
                ArchiveData.GetInstance().SetOwnWeaponIdList(value);
                break;
            case PackageItemType.SniperScope:
                ArchiveData.GetInstance().SetOwnScopeIdList(value);
                break;
            case PackageItemType.Bullet:
                ArchiveData.GetInstance().SetOwnBulletIdList(value);
                break;
        }
        PackageItemInfo pif = GetPackageItemInfoByTypeAndId(type, id);
        if (pif != null)
        {
            pif.isOwned = true;
        }
    }

    /// <summary>
    /// Writes the saved ownership into the package tables, which the package's owned filter reads.
    /// </summary>
    void UpdateOwnedState()
    {
        foreach (KeyValuePair<PackageItemType, List<PackageItemInfo>> pair in packType2PackaItemInfo)
        {
            foreach (PackageItemInfo pif in pair.Value)
            {
                pif.isOwned = isOwned(pif);
                pif.isEquip = isEquiped(pif);
            }
        }
    }

    public void AddOwnedWeaponId(int id)
    {
        AddOwnedId(PackageItemType.Weapon, id);
    }

    public void AddOwnedScopeId(int id)
    {
        AddOwnedId(PackageItemType.SniperScope, id);
    }

    public void AddOwnedBulletId(int id)
    {
        AddOwnedId(PackageItemType.Bullet, id);
    }

    public bool isOwned(PackageItemInfo info)
    {
        return GetOwnedIdList(info.packageType).Contains(info.itemId);
    }

    public bool isEquiped(PackageItemInfo info)
    {
        switch (info.packageType)
        {
            case PackageItemType.Weapon:
                return info.itemId == CurrentEquipWeaponId;
            case PackageItemType.SniperScope:
                return info.itemId == CurrentEquipScopeID;
            case PackageItemType.Bullet:
                return info.itemId == CurrentEquipBulletId;
        }
        return false;
    }

    /// <summary>
    /// Null when the table has no such item.
    /// </summary>
    public PackageItemInfo GetPackageItemInfoByTypeAndId(PackageItemType type, int id)
    {
        PackageItemInfo pif = null;
        if (packageType2InfoDic.ContainsKey(type))
        {
            packageType2InfoDic[type].TryGetValue(id, out pif);
        }
        return pif;
    }

    /// <summary>
    /// The computer opponent's item: a random pick weighted by computerWeight.
    /// </summary>
    public int GetPackageItemId(List<PackageItemInfo> items)
    {
        int totalWeight = 0;
        foreach (PackageItemInfo pif in items)
        {
            totalWeight += pif.computerWeight;
        }
        int random = UnityEngine.Random.Range(0, totalWeight);
        foreach (PackageItemInfo pif in items)
        {
            random -= pif.computerWeight;
            if (random < 0)
            {
                return pif.itemId;
            }
        }
        return items[0].itemId;
    }

    /// <summary>
    /// The upgrade offer's items: each non-zero id is owned and equipped.
    /// </summary>
    public void UpgradePackageId(int weaponId, int scopeId, int bulletId)
    {
        if (weaponId > 0)
        {
            AddOwnedWeaponId(weaponId);
            CurrentEquipWeaponId = weaponId;
        }
        if (scopeId > 0)
        {
            AddOwnedScopeId(scopeId);
            CurrentEquipScopeID = scopeId;
        }
        if (bulletId > 0)
        {
            AddOwnedBulletId(bulletId);
            CurrentEquipBulletId = bulletId;
        }
    }

    #endregion

    #region 签到和礼包

    /// <summary>
    /// The special gift box bought once for all (kept in PlayerPrefs); setting it raises Buy_Gift_Box.
    /// </summary>
    public bool IsBuyGiftBox
    {
        get { return PlayerPrefs.GetInt("IsBuyGiftBox", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("IsBuyGiftBox", value ? 1 : 0);
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("Buy_Gift_Box");
        }
    }

    /// <summary>
    /// The daily sign-in mail: once a day (SignInLastShowDateTime), and not once signed in today.
    /// </summary>
    public bool IsCanShowSignIn
    {
        get
        {
            SignInManager sim = SignInManager.GetInstance();
            DateTime lastShow = DateTime.Parse(ArchiveData.GetInstance().GetSignInLastShowDateTime());
            return !sim.IsSignInToday() && !sim.IsOneDay(sim.GetTodayDateTime(), lastShow);
        }
    }

    /// <summary>
    /// The gift-box mail: once a day (SpecialBoxShowDateTime), until the box is bought.
    /// </summary>
    public bool IsCanShowGiftBoxToday
    {
        get
        {
            SignInManager sim = SignInManager.GetInstance();
            DateTime lastShow = DateTime.Parse(ArchiveData.GetInstance().GetSpecialBoxShowDateTime());
            return !IsBuyGiftBox && !sim.IsOneDay(sim.GetTodayDateTime(), lastShow);
        }
    }

    #endregion

    #region 存档

    /// <summary> The PlayFab publisher-data key of the cloud save. </summary>
    public string saveDataPlayFabKey { get { return "SniperCloudSaveData"; } }

    public CloudSavedData cloudSaveDataClass { get; set; }

    /// <summary>
    /// After login (step 3). With fromCloud the cloud save replaces the local one only on a device
    /// that has none yet (IsNeedUploadSingleLevelData still -1) and only if the cloud holds a save;
    /// otherwise the local save stays. Only a successful login reads the cloud, so it ends offline play.
    /// Then the loading moves on.
    /// </summary>
    public void ReadDataFromLocalOrCloud(bool fromCloud)
    {
        if (fromCloud) IsOffline = false;
        ArchiveData ad = ArchiveData.GetInstance();
        CloudSavedData csd = cloudSaveDataClass;
        if (fromCloud && csd != null && csd.SaveTime > 0 && ad.GetIsNeedUploadSingleLevelData() == -1)
        {
            ad.SetCurrentCoinNum(csd.CurrentCoinNum);
            ad.SetCurrentDiamonNum(csd.CurrentDiamondNum);
            ad.SetCurrentEnlargePropNum(csd.EnlargePropNum);
            ad.SetCurrentNoWindPropNum(csd.NoWindPropNum);
            ad.SetCurrentStaminPropNum(csd.StaminPropNum);
            ad.SetOwnWeaponIdList(csd.OwnWeaponIdList);
            ad.SetOwnScopeIdList(csd.OwnScopeIdList);
            ad.SetOwnBulletIdList(csd.OwnBulletIdList);
            ad.SetCurrentPackageItemId(PackageItemType.Weapon, csd.CurrentWeaponId);
            ad.SetCurrentPackageItemId(PackageItemType.SniperScope, csd.CurrentScopeId);
            ad.SetCurrentPackageItemId(PackageItemType.Bullet, csd.CurrentBulletId);
            ad.SetLocalLevelIndex(csd.LocalLevelIndex);
            ad.SetSingleLevelStarState(csd.SingleLevelStarState);
            ad.SetNetworkWinNum(csd.NetworkWinNum);
            ad.SetNetworkPlayNum(csd.NetworkPlayNum);
            PlayerPrefs.SetInt("IsBuyGiftBox", csd.IsBuyGiftBox ? 1 : 0);
        }
        ad.SetIsNeedUploadSingleLevelData(0);
        UpdateOwnedState();
        // Online, the coin total read here is the player's score on the coin leaderboard.
        if (fromCloud) PlayFabManager.instance.UpdatePlayerStatistics(CurrentCoinNum);
        LoadingOnces.Instance.AddLoadingStep();
    }

    /// <summary>
    /// Puts the local save into cloudSaveDataClass and uploads it as JSON under saveDataPlayFabKey.
    /// </summary>
    public void SaveCloudData()
    {
        ArchiveData ad = ArchiveData.GetInstance();
        CloudSavedData csd = new CloudSavedData();
        csd.SaveTime = NowSeconds();
        csd.CurrentCoinNum = CurrentCoinNum;
        csd.CurrentDiamondNum = CurrentDiamondNum;
        csd.EnlargePropNum = EnlargePropNum;
        csd.NoWindPropNum = NoWindPropNum;
        csd.StaminPropNum = StaminPropNum;
        csd.OwnWeaponIdList = ad.GetOwnWeaponIdList();
        csd.OwnScopeIdList = ad.GetOwnScopeIdList();
        csd.OwnBulletIdList = ad.GetOwnBulletIdList();
        csd.CurrentWeaponId = CurrentEquipWeaponId;
        csd.CurrentScopeId = CurrentEquipScopeID;
        csd.CurrentBulletId = CurrentEquipBulletId;
        csd.LocalLevelIndex = CurrentSingleLevel;
        csd.SingleLevelStarState = ad.GetSingleLevelStarState();
        csd.NetworkWinNum = NetworkWinNum;
        csd.NetworkPlayNum = NetworkPlayNum;
        csd.IsBuyGiftBox = IsBuyGiftBox;
        cloudSaveDataClass = csd;
        PlayFabManager.instance.UploadUserPublisherData_Client(saveDataPlayFabKey, JsonMapper.ToJson(csd));
    }

    #endregion
}
