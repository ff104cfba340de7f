/*
 * Trades with the Market's businessman, whose panel opens on entry and offers item 0. Zeroing the
 * third resource's probability fixes what is on offer, and OpenMarket selects item 0 before each
 * test judges the exchange.
 */
using Xunit;

public class MarketTests : GameTest
{
    private static void OpenMarket()
    {
        MapOf("Market").mapData.ResourcesToBeFounds[2].probability = 0;
        StartGame();
        WalkTo("Market");
        Enter("Market");
        Assert.Equal("Businessman", TextOf("foundFromNameTxt"));
        // The close button is hidden, so the panel stays open until a trade is made.
        Assert.False(IsShown("ToBeFoundPanel/closeBtnObj"));
        Click("ToBeFoundPanel/Item0");
        Host.Wait(0.4f);
    }

    [Fact]
    public void TakingWithoutGivingIsRefused()
    {
        OpenMarket();
        Assert.Equal("Can not exchange", TextOf("exchangeTxt"));
        Assert.False(Canvas.ToBeFoundPanel.exchangeBtn.interactable);
        // Calling the handler even though the button is disabled still leaves the panel open.
        Canvas.ToBeFoundPanel.OnExchangeClick();
        Assert.True(IsShown("ToBeFoundPanel"));
    }

    [Fact]
    public void AFairTradeClosesTheMarketAndCoolsThePlace()
    {
        OpenMarket();
        Assert.Equal(6, CountOf("CannedFood"));
        Click("BackpackPanel/Item5");
        Host.Wait(0.4f);
        Assert.Equal("You're generous!", TextOf("exchangeTxt"));
        Click("exchangeBtnObj");
        Assert.False(IsShown("ToBeFoundPanel"));
        // The rifle from backpack item 5 is what is given, while the canned food count stays at 6.
        Assert.Equal(0, CountOf("Rifle"));
        Assert.Equal(6, CountOf("CannedFood"));
        Assert.True(MapOf("Market").GetCoolingTime() > 0);
    }
}
