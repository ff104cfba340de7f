/*
 * xUnit tests that drive the backpack and equipment panels through the stubbed engine. Each test
 * starts a game, clicks or uses UI objects by path, and then checks item texts, item counts, the
 * player's stats and the durability fill amounts.
 */
using Xunit;

public class BackpackTests : GameTest
{
    [Fact]
    public void EatingAddsTheFoodLeavesACanAndRawMeatIsNotEaten()
    {
        StartGame();
        Click("backpackBtnObj");
        People.satiety = 50;
        Click("BackpackPanel/Item0");
        Assert.Equal("Canned food", TextOf("itemNameTxt"));
        Assert.Equal("Satiety:30\nThirsty:5\n", TextOf("itemDataTxt"));
        Click("useBtnObj");
        // The panel shows Satiety:30 for canned food, so eating it from 50 is expected to give 80.
        Assert.Equal(80, People.satiety);
        Assert.Equal(2, CountOf("CannedFood"));
        Assert.Equal(1, CountOf("EmptyCan"));

        Use("BackpackPanel/Item2");
        Assert.Equal("Need to be cooked and then eaten", TextOf("itemDataTxt"));
        Assert.Equal(1, CountOf("RawMeat"));
        // Raw meat is only described, not eaten: the count stays 1 and satiety stays at 80.
        Assert.Equal(80, People.satiety);
    }

    [Fact]
    public void ArmingSwapsWithTheSlotAndRaisesAttack()
    {
        StartGame();
        Click("backpackBtnObj");
        Use("BackpackPanel/Item5");
        Assert.Equal("Rifle", Canvas.EquipmentPanel.PrimaryWeapon.resourceObj.name);
        Assert.Null(Canvas.BackpackPanel.items[5].resourceObj);
        Assert.Equal(60, People.attack);
        Assert.StartsWith("Attack:60", Canvas.EquipmentPanel.peopleDataTxt.text);

        // The expected fills imply that the fresh rifle, full at 1, gets equipped, and the worn
        // one, at 0.99, is swapped back into slot 5.
        Canvas.EquipmentPanel.ResetWeaponLoss(Weapon.Type.PrimaryWeapon);
        Canvas.BackpackPanel.PutBackpackItem(null, 1, DataManager.Instance.GetResourceObj("Rifle"));
        Use("BackpackPanel/Item5");
        Assert.Equal(1, Canvas.EquipmentPanel.PrimaryWeapon.completeImg.fillAmount);
        Assert.Equal(0.99f, Canvas.BackpackPanel.items[5].completeImg.fillAmount, 3);
    }

    [Fact]
    public void WornEquipmentAddsStatsAndASlotWornToNothingIsEmptied()
    {
        StartGame();
        Click("backpackBtnObj");
        Canvas.BackpackPanel.PutBackpackItem(null, 1, DataManager.Instance.GetResourceObj("Bag"));
        Use("BackpackPanel/Item8");
        Use("BackpackPanel/Item12");
        Assert.Equal(15, People.defense);
        Assert.Equal(10, People.warm);
        Assert.Equal(18, People.backpackGridCount);
        // Index 17 is the eighteenth slot, the last one of the 18 the equipment is expected to
        // give.
        Assert.True(Canvas.BackpackPanel.items[17].isCanUse);

        Canvas.EquipmentPanel.ResetEquipmentLoss(60);
        // An expected fill of 0.4 means that each loss of 60 takes 0.6: 1 − 0.6 = 0.4, and the
        // second call drops below zero, so the jacket breaks.
        Assert.Equal(0.4f, Canvas.EquipmentPanel.EquipmentItems[0].completeImg.fillAmount, 3);
        Canvas.EquipmentPanel.ResetEquipmentLoss(60);
        Assert.Null(Canvas.EquipmentPanel.EquipmentItems[0].resourceObj);
        Assert.Equal("Jacket is broken", TextOf("brokenPromptTxt"));
        // Losing the jacket is expected to take away 5 defense (15 to 10) and 4 slots (18 to 14).
        Assert.Equal(10, People.defense);
        Assert.Equal(14, People.backpackGridCount);
    }
}
