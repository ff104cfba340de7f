/*
 * Builds and uses the Warehouse. Level -1 means unbuilt with no usable slots; one extension raises
 * it to level 0 with four slots, uses wood and adds fatigue. Stored items persist through a
 * restart, and an extension without the materials changes neither level nor wood.
 */
using Xunit;

public class WarehouseTests : GameTest
{
    [Fact]
    public void BuildingStoringAndReopeningAfterARestart()
    {
        StartGame();
        WalkTo("Warehouse");
        Enter("Warehouse");
        Assert.Equal("Warehouse", TextOf("foundFromNameTxt"));
        Assert.False(Canvas.ToBeFoundPanel.items[0].isCanUse);
        Click("extendHouseBtnObj");
        Assert.Equal("Expansion capacity to 4", TextOf("gridCountTxt"));
        // Building takes about four seconds; afterwards wood drops to 1 and the level becomes 0.
        Click("extendBtnObj");
        Host.Wait(4);
        Assert.False(IsShown("ExtendPanel"));
        Assert.Equal(1, CountOf("Wood"));
        Assert.Equal(0, DataManager.Instance.GetWarehouseLevel("Warehouse"));
        Assert.InRange(People.fatigue, 5, 8);
        // Capacity 4 opens slots 0 to 3, while slot 4 stays unusable.
        Assert.True(Canvas.ToBeFoundPanel.items[3].isCanUse);
        Assert.False(Canvas.ToBeFoundPanel.items[4].isCanUse);

        // Putting items into the warehouse empties the canned food from the backpack, and clicking
        // slot 3 takes its bandages back out.
        Click("putToWarhouseBtnObj");
        Assert.Equal(0, CountOf("CannedFood"));
        Assert.Null(Canvas.ToBeFoundPanel.items[4].resourceObj);
        Click("ToBeFoundPanel/Item3");
        Assert.Equal(2, CountOf("Bandage"));
        Click("ToBeFoundPanel/closeBtnObj");

        Host.Start();
        Enter("Warehouse");
        // After the restart, slot 0 holds the stored canned food as "CannedFood|3|1" and the
        // emptied slot 3 is still usable.
        Assert.Equal("CannedFood|3|1", Canvas.ToBeFoundPanel.items[0].GetItemData());
        Assert.Null(Canvas.ToBeFoundPanel.items[3].resourceObj);
        Assert.True(Canvas.ToBeFoundPanel.items[3].isCanUse);
        Click("collectAllBtnObj");
        Assert.Equal(3, CountOf("CannedFood"));
    }

    [Fact]
    public void ExtendingWithoutTheMaterialsChangesNothing()
    {
        StartGame();
        Assert.True(Canvas.BackpackPanel.IsHaveTheResource("Wood", 2, true));
        WalkTo("Warehouse");
        Enter("Warehouse");
        Click("extendHouseBtnObj");
        Click("extendBtnObj");
        // The failed extension shows a prompt that hides itself after about two seconds, leaving
        // wood at 4 and the level at -1.
        Assert.True(IsShown("noResourceToExtendObj"));
        Assert.Equal(4, CountOf("Wood"));
        Assert.Equal(-1, DataManager.Instance.GetWarehouseLevel("Warehouse"));
        Host.Wait(2.1f);
        Assert.False(IsShown("noResourceToExtendObj"));
        Assert.False(Canvas.ToBeFoundPanel.items[0].isCanUse);
    }
}
