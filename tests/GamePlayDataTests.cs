using System.Linq;
using Xunit;

/// <summary>GamePlayData's config tables, read from the database on a game started as the start program starts it.</summary>
public class GamePlayDataTests
{
    [Fact]
    public void ConfigTablesAreReadFromTheDatabase()
    {
        TestGame.Start().Run("wait 6");
        var gpd = GamePlayData.Instance;
        Assert.True(gpd.level2LevelInfo.Count > 0);
        Assert.True(gpd.classicLevelInfoList.Count > 0);
        Assert.NotNull(gpd.GetPackageItemInfoByTypeAndId(PackageItemType.Weapon, 13));
        Assert.Contains(ShopBeSoldType.Coin, gpd.shopBeSoldType2ShopItemInfoDic.Keys);
        Assert.Equal(8, gpd._luckDrawDailyInfoList.Count);
        Assert.False(string.IsNullOrEmpty(gpd.StringTranslateDic.Values.First().strings[GameLanguage.Chinese]));
    }
}
