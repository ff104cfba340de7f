/*
 * Runs exploration of the Town map end to end through the UI. PrepareTown fixes the map's data so
 * each event finds only Water and only the chosen enemies can appear, then starts the game and
 * walks the survivor there. Each test then enters the map, advances the host clock and checks the
 * explore panel, its event log and the findings panel. The map's changes must be made before
 * StartGame, so that the running game sees them.
 */
using Xunit;

public class ExploreTests : GameTest
{
    /// <summary>Town made plain: one water each event, and the given danger and enemies.</summary>
    private static Map PrepareTown(int dangerousLevel, params Enemy[] enemys)
    {
        Map town = MapOf("Town");
        town.mapData.DangerousLevel = dangerousLevel;
        town.mapData.Enemys = enemys;
        // Every water entry gets probability 1 and every other entry gets 0, so any event that
        // finds something finds Water.
        foreach (Map.ResourcesToBeFound resource in town.mapData.ResourcesToBeFounds)
        {
            resource.probability = resource.resourceObj.name == "Water" ? 1 : 0;
        }
        StartGame();
        WalkTo("Town");
        return town;
    }

    [Fact]
    public void AnExplorationRunsItsTimeAndItsFindingsAreCollected()
    {
        PrepareTown(0);
        Enter("Town");
        Assert.Equal("Town", TextOf("exploreMapNameTxt"));
        Assert.False(Canvas.ExporePanel.escapeBtn.interactable);
        Assert.False(Canvas.ExporePanel.leaveExploreBtn.interactable);
        // Both buttons are disabled on entry. After waiting 31 seconds the countdown reads zero,
        // so the exploration is taken to have run its full time.
        Host.Wait(31);
        Assert.Equal("00:00", TextOf("exploreDownTimeTxt"));
        Assert.True(Canvas.ExporePanel.leaveExploreBtn.interactable);
        Assert.Contains("Find:Waterx1", TextOf("exploreEventLogTxt"));

        Click("leaveBtnObj");
        Assert.Equal("Exploring Resources", TextOf("foundFromNameTxt"));
        Assert.Equal("10", Canvas.ToBeFoundPanel.items[0].countTxt.text);
        Click("collectAllBtnObj");
        // 10 found plus the 2 the survivor already carried; TaskTests submits Waterx2 from a new
        // game and is left with none.
        Assert.Equal(12, CountOf("Water"));
        Click("ToBeFoundPanel/closeBtnObj");
        Enter("Town");
        // Once the findings are collected the place is cooling down, so entering again shows only
        // the tip and no explore panel.
        Assert.StartsWith("Come back in", TextOf("tipTxt"));
        Assert.False(IsShown("ExplorePanel"));
    }

    [Fact]
    public void AKilledEnemyIsLoggedAndItsDropsJoinTheFindings()
    {
        // Danger 10 with the Town's own first enemy makes a fight likely within the wait.
        Map town = PrepareTown(10, MapOf("Town").mapData.Enemys[0]);
        Click("backpackBtnObj");
        // Using backpack item 5 equips a primary weapon, which shows 20 bullets on the explore
        // panel.
        Use("BackpackPanel/Item5");
        Click("BackpackPanel/closeBtnObj");
        Enter("Town");
        Assert.Equal("20", TextOf("PrimaryWeapon/weaponBulletCountTxt"));
        Assert.Null(Host.Toggle("ExplorePanel/PrimaryWeapon"));
        Host.Wait(6);
        Assert.Contains("Zombie is Dead!", TextOf("exploreEventLogTxt"));
        Assert.Contains(town.triggerFindresources, resource => resource.resourceObj.name == "Bandage");
        // Fighting spends bullets from the backpack and wears the weapon, so its fill drops below
        // 1.
        Assert.True(CountOf("RifleBullet") < 20);
        Assert.True(Canvas.EquipmentPanel.PrimaryWeapon.completeImg.fillAmount < 1);
    }

    [Fact]
    public void EscapeEndsAtOnceAndKeepsTheEscapeShare()
    {
        // Danger 1 is enough to enable escape, which danger 0 left disabled.
        PrepareTown(1);
        Enter("Town");
        Assert.True(Canvas.ExporePanel.escapeBtn.interactable);
        Host.Wait(16);
        Click("escapeBtnObj");
        Assert.True(Canvas.ExporePanel.leaveExploreBtn.interactable);
        Assert.Equal("00:00", TextOf("exploreDownTimeTxt"));
        Click("leaveBtnObj");
        // Leaving after 16 of the roughly 31 seconds keeps a single Water, against 10 for a full
        // run, and the second findings slot stays empty.
        Assert.Equal("1", Canvas.ToBeFoundPanel.items[0].countTxt.text);
        Assert.Null(Canvas.ToBeFoundPanel.items[1].resourceObj);
    }

    [Fact]
    public void DyingWhileExploringLosesTheFindingsAndGoesOnToRevival()
    {
        // The MilitaryBase enemy is strong enough to kill a survivor with only 10 HP.
        Map town = PrepareTown(10, MapOf("MilitaryBase").mapData.Enemys[0]);
        Enter("Town");
        People.HP = 10;
        Host.Wait(12);
        Assert.Contains("You died, exploration failed", TextOf("exploreEventLogTxt"));
        Assert.Empty(town.triggerFindresources);
        // Death during exploration spends the resurrection item and revives to about 80 HP, but
        // everything found so far is lost.
        Assert.Equal(0, CountOf("Resurrection"));
        Assert.InRange(People.HP, 79, 80);
        Assert.True(Canvas.ExporePanel.leaveExploreBtn.interactable);
        Click("leaveBtnObj");
        Assert.Null(Canvas.ToBeFoundPanel.items[0].resourceObj);
    }
}
