/*
 * Checks travel between places on foot and by car. Walking takes the shown travel time, blocks
 * entering until arrival, raises fatigue and wears the shoes. The car raises move speed to 20,
 * survives a restart, stops when gasoline runs out, and stays where the survivor gets out, after
 * which speed returns to 5.
 */
using UnityEngine;
using Xunit;

public class TravelTests : GameTest
{
    [Fact]
    public void WalkingToAPlaceTakesItsTimeTiresAndWearsTheShoes()
    {
        StartGame();
        // The shoes slot is set to sneakers from the ID string "ID|1|1", then the parameters are
        // recalculated so travel uses them.
        Canvas.EquipmentPanel.EquipmentItems[(int)Equipment.Type.Shoes].ResetGridItem(DataManager.Instance.GetResourceObj("Sneakers").GetComponent<BaseObject>().ID + "|1|1");
        People.CalculatePeopleParameters();
        Click("Town");
        Assert.Equal("Town", TextOf("MapExplainPanel/mapNameTxt"));
        Assert.Equal("Travel time:00:16", TextOf("moveTimeTxt"));
        Click("goBtnObj");
        Assert.True(IsShown("TargetFlag"));
        Host.Wait(0.5f);
        // Entering during the move only shows the no-control prompt.
        Enter("Town");
        Assert.True(IsShown("noCtrlPrompt"));
        Assert.False(IsShown("ExplorePanel"));

        Host.Wait(2);
        Assert.False(People.isMoveProgress);
        Assert.False(IsShown("TargetFlag"));
        Assert.True(Vector3.Distance(People.transform.position, MapOf("Town").transform.position) < 0.2f);
        // On arrival the flag is gone, the survivor is within 0.2 of the Town, fatigue has risen
        // and the shoes are worn.
        Assert.True(People.fatigue > 1);
        Assert.True(Canvas.EquipmentPanel.EquipmentItems[(int)Equipment.Type.Shoes].completeImg.fillAmount < 1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DrivingBurnsFuelUntilItStopsAndTheCarStaysWhereTheSurvivorGetsOut()
    {
        StartGame();
        WalkTo("Car");
        Enter("Car");
        Assert.Equal("Car", TextOf("foundFromNameTxt"));
        Assert.True(IsShown("exitVehicleBtnObj"));
        Assert.Equal(20, People.moveSpeed);
        Assert.True(Canvas.vehivleBtn.interactable);
        Click("ToBeFoundPanel/closeBtnObj");

        // After the restart the survivor is still in the car and moves at 20.
        Host.Start();
        Assert.True(Canvas.vehivleBtn.interactable);
        Assert.Equal(20, People.moveSpeed);
        Click("MilitaryBase");
        Click("goBtnObj");
        // One second of driving uses up all the gasoline and stops the car more than 5 away from
        // the base.
        Host.Wait(1);
        Assert.False(People.isMoveProgress);
        Assert.Equal(0, CountOf("Gasoline"));
        Assert.True(IsShown("noGasPrompt"));
        Assert.True(Vector3.Distance(People.transform.position, MapOf("MilitaryBase").transform.position) > 5);

        Click("vehicleBtnObj");
        Click("exitVehicleBtnObj");
        Assert.False(Canvas.vehivleBtn.interactable);
        Assert.Equal(5, People.moveSpeed);
        // Getting out leaves the car at the survivor's x position and disables the vehicle button.
        Assert.Equal(People.transform.position.x, MapOf("Car").transform.position.x);
    }
}
