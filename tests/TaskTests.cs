/*
 * Drives the task flow at the Camp: receiving a task, meeting its target and being rewarded. A
 * collect task takes its items from the backpack and gives its award through the findings panel. A
 * kill task counts only kills made after it is received.
 */
using UnityEngine;
using Xunit;

public class TaskTests : GameTest
{
    [Fact]
    public void ACollectTaskFromReceiveToReward()
    {
        StartGame();
        WalkTo("Camp");
        Enter("Camp");
        Assert.Equal("Camp", TextOf("TaskPanel/mapNameTxt"));
        Assert.Equal("Waterx2", TextOf("TaskItem(Clone)/taskTargetTxt"));
        Click("receiveTaskBtnObj");
        Click("submitTaskBtnObj");
        // Submitting takes both waters from the backpack and removes the finished task from the
        // controller's dictionary.
        Assert.Equal(0, CountOf("Water"));
        Assert.Empty(TaskController.Instance.tasksDictionay);
        Assert.Equal("Task Award", TextOf("foundFromNameTxt"));
        Click("collectAllBtnObj");
        // 3 starting canned food plus the 3 from the task award make 6.
        Assert.Equal(6, CountOf("CannedFood"));
        Click("ToBeFoundPanel/closeBtnObj");
        Assert.True(IsShown("TaskItem(Clone)/receiveTaskBtnObj"));
    }

    [Fact]
    public void AKillTaskIsDoneOnlyByKillsAfterItIsReceived()
    {
        StartGame();
        Map camp = MapOf("Camp");
        Task killTask = camp.mapData.Tasks[1];
        // A kill recorded before the task is received is not counted toward it.
        TaskController.Instance.AddKillCount("Zombie");
        TaskController.Instance.ReceiveTask(camp, killTask);
        Assert.False(TaskController.Instance.IsCanFinishTask(camp, killTask));

        Map town = MapOf("Town");
        // Danger 10 and the equipped weapon from backpack item 5 make a kill likely during the six
        // seconds of exploring.
        town.mapData.DangerousLevel = 10;
        Click("backpackBtnObj");
        Use("BackpackPanel/Item5");
        Click("BackpackPanel/closeBtnObj");
        WalkTo("Town");
        Enter("Town");
        Host.Toggle("ExplorePanel/PrimaryWeapon");
        Host.Wait(6);
        Assert.True(TaskController.Instance.IsCanFinishTask(camp, killTask));
    }
}
