/*
 * Plays the shop, package and prop screens from a fresh lobby through Shell commands and checks
 * the balances and ownership in GamePlayData. Paid items fail with "Buy Failed!" unless
 * StandardPurchasingModule.LetNextPurchaseSucceedForTest is called first, which lets one purchase
 * through. ShopScroll reads where the shop scrolled after a shortage or a prop sends the player
 * there. Passing the same data directory to Lobby twice reloads the saved data, which is how
 * persistence is checked.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static TestGame;

/// <summary>Shop, package, props and hearts, special gift box and the reward popup.</summary>
public class EconomyTests
{
    static GamePlayData Data => GamePlayData.Instance;

    /// <summary>
    /// The content's y position tells which shop section is shown, such as 750 or 1370.
    /// </summary>
    static Vector2 ShopScroll => Shell.Find("ShopPlane/Viewport/Content").GetComponent<RectTransform>().anchoredPosition;

    [Fact]
    public void ShopTabBuysACoinPropRefusesWhenShortAndLeavesAnUnpaidPackUngranted()
    {
        var s = Lobby();
        s.Run("click Button_Shop");
        s.Run("click PropGrid/ShopItem(Clone)#4/Button_BuyBtn");
        s.Run("wait 1");
        string popup = s.Run("show RecieveRewardPlane");
        Assert.Contains("Image_Reward  [sprite=Prop_Enlarge]", popup);
        Assert.Contains("Text_Content  [text=\"5\"]", popup);
        // The enlarge offer costs 2000: 5000 becomes 3000 and the props go from 1 to 6.
        Assert.Equal(3000, Data.CurrentCoinNum);
        Assert.Equal(6, Data.EnlargePropNum);
        Assert.Contains("Text_Num  [text=\"3000\"]", s.Run("show AssetItem_Coin"));

        s.Run("click RecieveRewardPlane/Button_Sure");
        // A second buy leaves 1000 coins and 11 props; the third is refused since 1000 is below
        // 2000, and nothing changes.
        s.Run("click PropGrid/ShopItem(Clone)#4/Button_BuyBtn");
        s.Run("wait 1");
        s.Run("click RecieveRewardPlane/Button_Sure");
        s.Run("click PropGrid/ShopItem(Clone)#4/Button_BuyBtn");
        Assert.Contains("The Money Is Not Enough!", s.Run("show CommonSecondLevelMenu"));
        Assert.Equal(1000, Data.CurrentCoinNum);
        Assert.Equal(11, Data.EnlargePropNum);

        s.Run("click CommonSecondLevelMenu/Button_Quit");
        // Without the purchase allowance the paid pack fails and the coins stay at 1000.
        s.Run("click CoinGrid/ShopItem(Clone)/Button_BuyBtn");
        s.Run("wait 0.2");
        Assert.Contains("Buy Failed!", s.Run("show CommonSecondLevelMenu"));
        Assert.Equal(1000, Data.CurrentCoinNum);
    }

    [Fact]
    public void PaidPackDoublesOnlyTheFirstTimeAndADiamondPropTakesDiamonds()
    {
        var s = Lobby();
        s.Run("click Button_Shop");
        StandardPurchasingModule.LetNextPurchaseSucceedForTest();
        s.Run("click CoinGrid/ShopItem(Clone)/Button_BuyBtn");
        s.Run("wait 0.5");
        // The first paid pack grants 260000, the second only 156000.
        Assert.Equal(5000 + 260000, Data.CurrentCoinNum);
        Assert.Contains("[text=\"260000\"]", s.Run("show RecieveRewardPlane"));
        s.Run("click RecieveRewardPlane/Button_Sure");

        StandardPurchasingModule.LetNextPurchaseSucceedForTest();
        s.Run("click CoinGrid/ShopItem(Clone)/Button_BuyBtn");
        s.Run("wait 0.5");
        Assert.Equal(5000 + 260000 + 156000, Data.CurrentCoinNum);
        s.Run("click RecieveRewardPlane/Button_Sure");

        // The last prop offer: 20 zoom props (+10 %) for 30 diamonds.
        Data.AddDiamondNum(30);
        s.Run("click PropGrid/ShopItem(Clone)#5/Button_BuyBtn");
        s.Run("wait 1");
        Assert.Equal(0, Data.CurrentDiamondNum);
        // 20 props plus 10 % is 22, added to the starting 1; coins stay untouched.
        Assert.Equal(1 + 22, Data.EnlargePropNum);
        Assert.Equal(5000 + 260000 + 156000, Data.CurrentCoinNum);
    }

    [Fact]
    public void EquipTabBuysAWeaponThatStaysOwnedAndEquippedAfterARestart()
    {
        // The second Lobby on this directory reloads what the first one saved.
        string dir = TestGame.NewDataDir();
        var s = Lobby(dir);
        s.Run("click Button_Package");
        string grid = s.Run("show GoodsItemGrid");
        Assert.Contains("[sprite=Weapon2]", grid);
        Assert.DoesNotContain("[sprite=Weapon3]", grid);
        s.Run("click GoodsItem(Clone)");
        s.Run("click Button_Buy");
        Assert.Contains("The item is yours and equipped.", s.Run("show CommonSecondLevelMenu"));
        // Weapon 2 costs all 5000 coins and is equipped at once.
        Assert.Equal(0, Data.CurrentCoinNum);
        Assert.Equal(2, Data.CurrentEquipWeaponId);

        s = Lobby(dir);
        Assert.Equal(2, Data.CurrentEquipWeaponId);
        Assert.Equal(0, Data.CurrentCoinNum);
        s.Run("click Button_Package");
        s.Run("click Toggle_Owned");
        grid = s.Run("show GoodsItemGrid");
        // In the owned grid the Weapon2 entry is followed, two lines on, by Owned and then
        // Equipped.
        Assert.Matches("Weapon2\\]\\n.*\\n.*Owned.*\\n.*Equipped", grid);
        s.Run("click GoodsItem(Clone)");
        s.Run("click Button_Equip");
        Assert.Equal(1, Data.CurrentEquipWeaponId);
        // Going back to weapon 1 keeps weapon 2 owned.
        Assert.True(Data.GetPackageItemInfoByTypeAndId(PackageItemType.Weapon, 2).isOwned);
    }

    [Fact]
    public void ScopesAndBulletsEquipByTypeAndTooFewDiamondsOfferTheShop()
    {
        var s = Lobby();
        s.Run("click Button_Package");
        s.Run("click Toggle_SniperScope");
        s.Run("click GoodsItem(Clone)");
        s.Run("click Button_Buy");
        s.Run("click CommonSecondLevelMenu/Button_Sure");
        s.Run("click Toggle_Bullet");
        s.Run("click GoodsItem(Clone)");
        s.Run("click Button_Buy");
        s.Run("click CommonSecondLevelMenu/Button_Sure");
        // The scope and the bullet each take part of the coins, leaving 0, and the weapon stays 1.
        Assert.Equal(new[] { 1, 2, 2 }, new[] { Data.CurrentEquipWeaponId, Data.CurrentEquipScopeID, Data.CurrentEquipBulletId });
        Assert.Equal(0, Data.CurrentCoinNum);

        s.Run("click Toggle_Owned");
        string owned = s.Run("show GoodsItemGrid");
        // The owned tab shows the first bullet but not the unbought third.
        Assert.Contains("[sprite=Bullet1]", owned);
        Assert.DoesNotContain("[sprite=Bullet3]", owned);

        s.Run("click Toggle_Diamond");
        s.Run("click GoodsItem(Clone)");
        s.Run("click Button_Buy");
        // With no diamonds the diamond item is refused; Sure opens the shop scrolled to 750 and
        // the bullet stays unowned.
        Assert.Contains("Not enough coins or diamonds. Go to the shop?", s.Run("show CommonSecondLevelMenu"));
        s.Run("click CommonSecondLevelMenu/Button_Sure");
        Assert.NotNull(Shell.Find("ShopPlane"));
        Assert.Equal(new Vector2(0, 750), ShopScroll);
        Assert.False(Data.GetPackageItemInfoByTypeAndId(PackageItemType.Bullet, 3).isOwned);
    }

    [Fact]
    public void StaminaPropBecomesAHeartOnlyUnderFiveAndOtherPropsPointElsewhere()
    {
        var s = Lobby();
        // Two spent hearts leave 3; one stamina prop turns into a heart, giving 4 hearts and 2
        // props.
        Data.SpentRedHeart();
        Data.SpentRedHeart();
        Data.StaminPropNum = 3;
        s.Run("click Button_AddEnergy");
        Assert.Contains("Text_Num  [text=\"3\"]", s.Run("show PropPlane/PackPropItem_Stamina"));
        s.Run("click PackPropItem_Stamina");
        s.Run("wait 1");
        Assert.Equal(new[] { 4, 2 }, new[] { Data.RedHeartNum, Data.StaminPropNum });
        Assert.Contains("Text_EnergyNum  [text=\"4\"]", s.Run("show TopBar"));

        // At 5 hearts the prop is refused and both counts stay.
        Data.RedHeartNum = 5;
        s.Run("click PackPropItem_Stamina");
        Assert.Contains("Your hearts are full.", s.Run("show CommonSecondLevelMenu"));
        Assert.Equal(new[] { 5, 2 }, new[] { Data.RedHeartNum, Data.StaminPropNum });
        s.Run("click CommonSecondLevelMenu/Button_Sure");

        Data.EnlargePropNum = 2;
        s.Run("click PackPropItem_Enlarge");
        // The enlarge prop is not used here but points to the level map, keeping its count.
        Assert.Contains("Use this prop in a level. Go to the level map?", s.Run("show CommonSecondLevelMenu"));
        Assert.Equal(2, Data.EnlargePropNum);
        s.Run("click CommonSecondLevelMenu/Button_Quit");

        s.Run("click PackPropItem_NoWind");
        // The no-wind prop opens the shop scrolled to 1370.
        Assert.NotNull(Shell.Find("ShopPlane"));
        Assert.Equal(new Vector2(0, 1370), ShopScroll);
    }

    [Fact]
    public void SpentHeartsComeBackOnePerFiveMinutesUpToFive()
    {
        var s = Lobby();
        Data.SpentRedHeart();
        Data.SpentRedHeart();
        // At 298 s the hearts are still 3; by 302 s, past 300 s, one is back.
        s.Run("wait 298");
        Assert.Equal(3, Data.RedHeartNum);
        s.Run("wait 4");
        Assert.Contains("Text_EnergyNum  [text=\"4\"]", s.Run("show TopBar"));
        // Long away: the regain clock put 3000 s back brings the hearts to five, no more.
        var archive = ArchiveData.GetInstance();
        // The lose time is seconds stored as text; 3000 s back is ten regain periods, yet the
        // hearts stop at five and the time resets to "0".
        archive.SetRedHeartLoseTime((int.Parse(archive.GetRedHeartLoseTime()) - 3000).ToString());
        s.Run("wait 1");
        Assert.Equal(5, Data.RedHeartNum);
        Assert.Equal("0", archive.GetRedHeartLoseTime());
    }

    [Fact]
    public void GiftBoxOffersWeapon13AndAPaidPurchaseGrantsItsBundleOneRewardAtATime()
    {
        var s = Lobby();
        s.Run("click Button_GiftBox");
        s.Run("wait 0.6");
        // The box shows a 50 % bonus and a Weapon13 model; without the allowance the purchase
        // fails and weapon 13 stays unowned.
        Assert.Contains("Text_AddAttributeNum  [text=\"50%\"]", s.Run("show GiftBox"));
        Assert.Contains("Weapon13(Clone)", s.Run("show PackageUICamera(Clone)"));
        s.Run("click GiftBox/Content/Button_Buy");
        s.Run("wait 0.2");
        Assert.Contains("Buy Failed!", s.Run("show CommonSecondLevelMenu"));
        Assert.False(Data.GetPackageItemInfoByTypeAndId(PackageItemType.Weapon, 13).isOwned);
        s.Run("click CommonSecondLevelMenu/Button_Sure");

        StandardPurchasingModule.LetNextPurchaseSucceedForTest();
        s.Run("click GiftBox/Content/Button_Buy");
        s.Run("wait 0.1");
        // A tenth of a second after the paid purchase weapon 13 is equipped and the box and its
        // button are gone.
        Assert.Equal(13, Data.CurrentEquipWeaponId);
        Assert.True(Data.IsBuyGiftBox);
        Assert.Null(Shell.Find("Button_GiftBox"));
        Assert.Null(Shell.Find("GiftBox"));
        // All balances rise at once: 500000 coins, 10 no-wind and 25 stamina props on top of the
        // starting 5000, 1 and 1.
        Assert.Equal(new[] { 5000 + 500000, 1 + 10, 1 + 25 }, new[] { Data.CurrentCoinNum, Data.NoWindPropNum, Data.StaminPropNum });

        // Right after the purchase no popup is ready to close yet.
        Assert.DoesNotContain("Button_Sure", s.Run("show RecieveRewardPlane"));
        foreach (var (sprite, num) in new[] { ("Prop_NoWind", "10"), ("Coin", "500000"), ("Prop_Stamina", "25") })
        {
            // The rewards then pop up in order, each half a second after the previous one is
            // closed.
            s.Run("wait 0.5");
            string popup = s.Run("show RecieveRewardPlane");
            Assert.Contains("[sprite=" + sprite + "]", popup);
            Assert.Contains("[text=\"" + num + "\"]", popup);
            s.Run("click RecieveRewardPlane/Button_Sure");
        }
        Assert.Null(Shell.Find("RecieveRewardPlane"));
        // With the last popup closed, the package opens on the owned tab with Weapon13 equipped.
        Assert.Contains("Toggle_Owned  [toggle=on]", s.Run("show Package"));
        Assert.Matches("Weapon13\\]\\n.*\\n.*Owned.*\\n.*Equipped", s.Run("show GoodsItemGrid"));
    }
}
