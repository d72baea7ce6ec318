/*
 * Boots a fresh engine and checks the saved archive: coins start at 5000 and a negative amount is
 * stored as 0, and a first purchase flag is kept per shop type.
 */
using Xunit;

public class ArchiveDataTests
{
    [Fact]
    public void CoinsStartAt5000AndNeverGoBelowZero()
    {
        TestGame.BootEngine();
        Assert.Equal(5000, ArchiveData.GetInstance().GetCurrentCoinNum());
        ArchiveData.GetInstance().SetCurrentCoinNum(-30);
        Assert.Equal(0, ArchiveData.GetInstance().GetCurrentCoinNum());
    }

    [Fact]
    public void FirstBuyIsKeptOnlyForCoinAndDiamond()
    {
        TestGame.BootEngine();
        // Only the Coin flag is set, so Diamond must still read false.
        ArchiveData.GetInstance().SetShopItemFirstBuy(ShopBeSoldType.Coin);
        Assert.True(ArchiveData.GetInstance().GetShopItemFirstBuy(ShopBeSoldType.Coin));
        Assert.False(ArchiveData.GetInstance().GetShopItemFirstBuy(ShopBeSoldType.Diamond));
    }
}
