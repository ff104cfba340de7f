/*
 * With a save present, equipment slots are restored from their saved strings first, then the
 * survivor is initialised, then backpack slots are refilled and the backpack's use data reset.
 * Without a save, the survivor is initialised and given its starting resources, and the backpack
 * and teaching panels open.
 */
using UnityEngine;

/// <summary>
/// Starts the game: a new game with the starting items and the teaching panel, or the saved one.
/// </summary>
public class CareerController : SingletonMonoBehaviour<CareerController>
{
    public People people;

    void Start()
    {
        if (DataManager.Instance.IsHaveGameData())
        {
            Item[] equipmentItems = UI_GameCanvas.controller.EquipmentPanel.GetAllItems();
            string[] equipmentData = DataManager.Instance.GetEquipmentItemData();
            // Both bounds allow a save whose slot count differs from the panel: extra saved
            // entries are dropped, and extra slots keep their current state.
            for (int i = 0; i < equipmentData.Length && i < equipmentItems.Length; i++)
            {
                equipmentItems[i].ResetGridItem(equipmentData[i]);
            }
            people.InitPeople();
            Item[] backpackItems = UI_GameCanvas.controller.BackpackPanel.items;
            string[] backpackData = DataManager.Instance.GetBackpackItemData();
            for (int i = 0; i < backpackData.Length && i < backpackItems.Length; i++)
            {
                backpackItems[i].ResetGridItem(backpackData[i]);
            }
            UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
        }
        else
        {
            people.InitPeople();
            people.SetPeopleInitResources();
            UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel();
            UI_GameCanvas.controller.TeachingPanel.OnShowTeachingPanel(true);
        }
    }
}
