/*
 * Covers three ways of receiving goods without exploring: a shop purchase, a supply won by
 * watching an ad, and a farm harvest. Each gift opens the findings panel with its own title. The
 * ad supply and the harvest both put the place into a cooldown afterwards, and entering again only
 * shows the tip.
 */
using Xunit;

public class ShopSupplyHarvestTests : GameTest
{
    [Fact]
    public void APurchaseIsAnsweredUnpaidAndOnlyAPaidAnswerGivesTheProduct()
    {
        StartGame();
        WalkTo("Shop");
        Enter("Shop");
        Assert.Equal("Canned food x 10", TextOf("Product0/ProductDescribeTxt"));
        Click("Product0/buyBtnObj");
        Assert.Equal("One moment please", TextOf("continueTxt"));
        Assert.True(IsShown("BlackGameCtrlPanel"));
        // With no payment answer, after 1.1 seconds the purchase fails: the fail prompt shows and
        // the blocking panels close without giving anything.
        Host.Wait(1.1f);
        Assert.True(IsShown("IAPFailPrompt"));
        Assert.False(IsShown("ClickPanel"));
        Assert.False(IsShown("BlackGameCtrlPanel"));
        Assert.False(IsShown("ToBeFoundPanel"));

        // Only this paid callback for product "0" opens the findings panel with ten canned food.
        Canvas.IAPPanel.IAP_CallBack("0");
        Assert.Equal("Purchase Supply", TextOf("foundFromNameTxt"));
        Assert.Equal("10", Canvas.ToBeFoundPanel.items[0].countTxt.text);
    }

    [Fact]
    public void AWatchedAdGivesItsSupplyAndThePlaceCools()
    {
        StartGame();
        WalkTo("SupplyPoint");
        Enter("SupplyPoint");
        Assert.Equal("Bandage x 2,Blood bag x 1", TextOf("Supply1/supplyAwardTxt"));
        Click("Supply1/watchBtnObj");
        Assert.Equal("Ads Supply", TextOf("foundFromNameTxt"));
        Click("collectAllBtnObj");
        Assert.Equal(4, CountOf("Bandage"));
        Assert.Equal(2, CountOf("BloodBag"));
        Click("ToBeFoundPanel/closeBtnObj");
        Enter("SupplyPoint");
        // After the ad supply is collected, the SupplyPoint is cooling.
        Assert.StartsWith("Come back in", TextOf("tipTxt"));
    }

    [Fact]
    public void AHarvestIsGivenThenRefusedWhileItGrows()
    {
        StartGame();
        WalkTo("Farm");
        Enter("Farm");
        Assert.Equal("Planting Harvest", TextOf("foundFromNameTxt"));
        Click("collectAllBtnObj");
        Assert.Equal(5, CountOf("Corn"));
        Click("ToBeFoundPanel/closeBtnObj");
        Enter("Farm");
        // Entering straight after the harvest shows 02:59, just under the three minutes before the
        // next harvest can be taken.
        Assert.Equal("Come back in 02:59", TextOf("tipTxt"));
        Assert.False(IsShown("ToBeFoundPanel"));
    }
}
