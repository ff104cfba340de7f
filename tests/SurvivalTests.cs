/*
 * Tests death, revival and the effects of hunger on the survivor. With a resurrection item, death
 * spends it, restores HP and satiety, and saves the result. Without one, the game ends, the
 * backpack and equipment are cleared and the save is removed, so the next start is new. Low
 * satiety hurts HP and, below 40 HP, the dizzy state cuts attack.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SurvivalTests : GameTest
{
    [Fact]
    public void DeathUsesUpTheResurrectionItemAndRevives()
    {
        StartGame();
        People.satiety = 0;
        People.HP = 1;
        // Empty satiety with 1 HP is fatal within half a second.
        Host.Wait(0.5f);
        Assert.Equal(0, CountOf("Resurrection"));
        Assert.InRange(People.HP, 79, 80);
        Assert.InRange(People.satiety, 59, 60);
        Assert.True(IsShown("useResurrectionPrompt"));
        Assert.False(IsShown("OverPanel"));
        // The save file holds HP as a tab-separated "HP" entry with 80 after the revival.
        Assert.Contains("HP\t80", File.ReadAllText(savePath));
    }

    [Fact]
    public void DeathWithoutResurrectionEndsTheGameAndTheNextStartIsNew()
    {
        StartGame();
        Click("backpackBtnObj");
        // The resurrection item is still held after using item 8, yet the death that follows still
        // ends the game.
        Use("BackpackPanel/Item8");
        Assert.True(Canvas.BackpackPanel.IsHaveResurrectionObject());
        Click("BackpackPanel/closeBtnObj");
        Click("MilitaryBase");
        Click("goBtnObj");
        People.thirsty = 0;
        People.HP = 1;
        Host.Wait(0.5f);
        Assert.True(IsShown("OverPanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(People.isMoveProgress);
        Assert.Equal("You died. Game over", TextOf("overTxt"));
        Assert.Equal(0, CountOf("CannedFood"));
        Assert.Null(Canvas.EquipmentPanel.EquipmentItems[0].resourceObj);
        // Game over deletes the saved data, so the next Host.Start shows the start button and the
        // three starting canned food.
        Assert.False(DataManager.Instance.IsHaveGameData());

        Host.Start();
        Assert.True(IsShown("startBtnObj"));
        Assert.Equal(3, CountOf("CannedFood"));
    }

    [Fact]
    public void StarvationLowersHPAndDizzyLowersAttackUntilRecovered()
    {
        StartGame();
        People.satiety = 0;
        People.HP = 41;
        Host.Wait(1.2f);
        // Starving drops HP from 41 to below 40, which brings the dizzy state.
        Assert.True(People.HP < 40);
        Assert.True(IsShown("playerStatePrompt"));
        // Dizzy cuts attack from 20 to 16, shown both in the stats text and as an extra status.
        Assert.Equal(16, People.attack);
        Assert.Contains("Attack:16", Canvas.EquipmentPanel.peopleDataTxt.text);
        Assert.Equal("Dizzy\n", Canvas.EquipmentPanel.additionalStatusTxt.text);

        // Restoring satiety and HP clears the prompt and returns attack to 20.
        People.satiety = 100;
        People.HP = 100;
        Host.Wait(0.5f);
        Assert.False(IsShown("playerStatePrompt"));
        Assert.Equal(20, People.attack);
    }
}
