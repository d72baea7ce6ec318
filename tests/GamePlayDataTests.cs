using System.Linq;
using Xunit;

/// <summary>GamePlayData's rules that the jobs rest on, on a game started as the start program starts it.</summary>
public class GamePlayDataTests
{
    static GamePlayData StartToLobby(string data = null)
    {
        var shell = TestGame.Start(true, data);
        shell.Run("wait 6");
        return GamePlayData.Instance;
    }

    [Fact]
    public void ConfigTablesAreReadFromTheDatabase()
    {
        var gpd = StartToLobby();
        Assert.True(gpd.level2LevelInfo.Count > 0);
        Assert.True(gpd.classicLevelInfoList.Count > 0);
        Assert.NotNull(gpd.GetPackageItemInfoByTypeAndId(PackageItemType.Weapon, 13));
        Assert.Contains(ShopBeSoldType.Coin, gpd.shopBeSoldType2ShopItemInfoDic.Keys);
        Assert.Equal(8, gpd._luckDrawDailyInfoList.Count);
        Assert.False(string.IsNullOrEmpty(gpd.StringTranslateDic.Values.First().strings[GameLanguage.Chinese]));
    }

    [Fact]
    public void CoinsAndCostsReachTheCountersAndNeverGoBelowZero()
    {
        var shell = TestGame.Start();
        shell.Run("wait 6");
        var gpd = GamePlayData.Instance;
        gpd.AddCoinNum(250);
        Assert.Contains("[text=\"5250\"]", shell.Run("show AssetItem_Coin"));
        gpd.AddCoinNum(-9000);
        Assert.Equal(0, gpd.CurrentCoinNum);
        Assert.Contains("[text=\"0\"]", shell.Run("show AssetItem_Coin"));
    }

    [Fact]
    public void HeartsComeBackOneEveryFiveMinutesNeverAboveFive()
    {
        var shell = TestGame.Start();
        shell.Run("wait 6");
        var gpd = GamePlayData.Instance;
        gpd.SpentRedHeart();
        gpd.SpentRedHeart();
        Assert.Equal(3, gpd.RedHeartNum);
        shell.Run("wait " + (GameConfig.toAddRedHeartTimeSpent + 1));
        gpd.CheckRedHeartAddNum();
        Assert.Equal(4, gpd.RedHeartNum);
        shell.Run("wait " + (3 * GameConfig.toAddRedHeartTimeSpent));
        gpd.CheckRedHeartAddNum();
        Assert.Equal(GameConfig.redHeartNum, gpd.RedHeartNum);
    }

    [Fact]
    public void OwnedAndEquippedItemsSurviveARestart()
    {
        string data = TestGame.NewDataDir();
        var gpd = StartToLobby(data);
        var weapon = gpd.GetPackageItemInfoByTypeAndId(PackageItemType.Weapon, 13);
        Assert.False(gpd.isOwned(weapon));
        gpd.UpgradePackageId(13, 0, 0);

        gpd = StartToLobby(data);
        weapon = gpd.GetPackageItemInfoByTypeAndId(PackageItemType.Weapon, 13);
        Assert.True(gpd.isOwned(weapon) && gpd.isEquiped(weapon) && weapon.isOwned);
        Assert.Equal(1, gpd.CurrentEquipScopeID);
    }
}
