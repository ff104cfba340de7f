/*
 * Checks the start of a game. A new run shows the start button and keeps game time and hunger
 * frozen until it is pressed. A second Host.Start reloads the saved state rather than beginning
 * again, and the help button opens the teaching panel while time keeps running.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewGameIsPausedUntilStartAndASecondRunGoesOnWithTheSave()
    {
        // No StartGame here: a new game starts with 3 canned food, 1 resurrection item, full
        // satiety and no fatigue.
        Assert.Equal(3, CountOf("CannedFood"));
        Assert.Equal(1, CountOf("Resurrection"));
        Assert.Equal(100, People.satiety);
        Assert.Equal(0, People.fatigue);
        Assert.True(IsShown("startBtnObj"));
        Assert.False(IsShown("TeachingPanel/closeBtnObj"));
        string clock = TextOf("timeTxt");
        // Five seconds pass, yet the clock and satiety stay put until start is pressed.
        Host.Wait(5);
        Assert.Equal(clock, TextOf("timeTxt"));
        Assert.Equal(100, People.satiety);

        Click("startBtnObj");
        Host.Wait(60);
        Assert.NotEqual(clock, TextOf("timeTxt"));
        Assert.True(People.satiety < 100);
        Assert.Equal("Satiety:" + Mathf.RoundToInt(People.satiety), TextOf("satietyTxt"));
        // Eating backpack item 0 turns one canned food into an empty can: 3 becomes 2 plus 1
        // EmptyCan after the reload.
        Use("BackpackPanel/Item0");
        Click("BackpackPanel/closeBtnObj");
        float satiety = People.satiety;

        // Restarting with a save skips the teaching panel, runs at normal time scale and keeps the
        // satiety reached before.
        Host.Start();
        Assert.False(IsShown("TeachingPanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(satiety, People.satiety);
        Assert.Equal(2, CountOf("CannedFood"));
        Assert.Equal(1, CountOf("EmptyCan"));
    }

    [Fact]
    public void HelpShowsTheTeachingPanelWithoutPausing()
    {
        StartGame();
        Click("helpBtnObj");
        Assert.True(IsShown("TeachingPanel/closeBtnObj"));
        Assert.False(IsShown("startBtnObj"));
        Assert.Equal(1, Time.timeScale);
        Click("TeachingPanel/closeBtnObj");
        Assert.False(IsShown("TeachingPanel"));
    }
}
