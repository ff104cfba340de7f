/*
 * Holds the three weapon slots and the equipment slots, and sums their stats for the survivor.
 * Each wear call lowers a slot's completeImg fill by a percentage; a slot that reaches zero is
 * emptied, a broken prompt opens and the survivor's parameters are recalculated. GetAllItems lists
 * the weapons first and the equipment after, for callers that walk every slot.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

/// <summary>
/// The weapon and equipment slots: what is worn adds to the survivor's stats and wears down with
/// use; a slot worn to nothing is emptied.
/// </summary>
public class UI_EquipmentPanel : MonoBehaviour
{
    public Item PrimaryWeapon;
    public Item SecondWeapon;
    public Item MeleeWeapon;
    /// <summary>
    /// ResetEquipmentLoss and ResetShoesLoss index this array by Equipment.Type, so the slot order
    /// must follow that enum.
    /// </summary>
    [Tooltip("按Equipment.Type排列：衣服、鞋子、背包")]
    public Item[] EquipmentItems;

    [Space(10)]
    public Text peopleDataTxt;
    public Text additionalStatusTxt;

    /// <summary>
    /// This is a percent of a full fill: 1 takes 0.01 off completeImg.fillAmount per weapon use.
    /// </summary>
    [Tooltip("武器每次使用的损耗（百分比）")]
    public float weaponLoss = 1;

    public Item[] GetAllItems()
    {
        // The three weapons come first and the equipment slots are copied in from index 3, so 3
        // equipment slots give 6 items.
        Item[] allItems = new Item[EquipmentItems.Length + 3];
        allItems[0] = PrimaryWeapon;
        allItems[1] = SecondWeapon;
        allItems[2] = MeleeWeapon;
        EquipmentItems.CopyTo(allItems, 3);
        return allItems;
    }

    private float sumEquipments(System.Func<Equipment.Data, float> getValue)
    {
        float value = 0;
        for (int i = 0; i < EquipmentItems.Length; i++)
        {
            // Empty slots add nothing; a held item is read as Equipment without a check.
            if (EquipmentItems[i].resourceObj != null) value += getValue(EquipmentItems[i].resourceObj.GetComponent<Equipment>().equipmentData);
        }
        return value;
    }

    public float GetEquipmentsDefense()
    {
        return sumEquipments(data => data.Defense);
    }

    public float GetEquipmentsWarm()
    {
        return sumEquipments(data => data.Warm);
    }

    public float GetEquipmentsMoveSpeed()
    {
        return sumEquipments(data => data.MoveSpeed);
    }

    public int GetEquipmentsBackpackGridCount()
    {
        // The sum is cut to a whole number: 2.7 gives 2.
        return (int)sumEquipments(data => data.BackpackGridCount);
    }

    public float GetSightDistance()
    {
        return sumEquipments(data => data.SightDistance);
    }

    public float GetWeaponsAttack()
    {
        float value = 0;
        Item[] weapons = { PrimaryWeapon, SecondWeapon, MeleeWeapon };
        for (int i = 0; i < weapons.Length; i++)
        {
            // All three weapon slots add their Attack together.
            if (weapons[i].resourceObj != null) value += weapons[i].resourceObj.GetComponent<Weapon>().weaponData.Attack;
        }
        return value;
    }

    public void ResetPeopleDataInEquipment(People people)
    {
        if (LocalizationManager.instance.IsChinese())
        {
            peopleDataTxt.text = "攻击:" + people.attack + "\n防御:" + people.defense + "\n移动速度:" + people.moveSpeed + "\n保暖:" + people.warm + "\n负重:" + people.weight + "\n背包格子:" + people.backpackGridCount;
        }
        else
        {
            peopleDataTxt.text = "Attack:" + people.attack + "\nDefense:" + people.defense + "\nMove Speed:" + people.moveSpeed + "\nWarm:" + people.warm + "\nWeight:" + people.weight + "\nBackpack Grids:" + people.backpackGridCount;
        }
        additionalStatusTxt.text = people.GetAdditionalStatus();
    }

    public void RemoveAllResources()
    {
        Item[] allItems = GetAllItems();
        for (int i = 0; i < allItems.Length; i++)
        {
            allItems[i].ResetGridItem(true);
        }
    }

    /// <summary>
    /// Clothes and bag wear by loss percent; shoes wear only while walking.
    /// </summary>
    public void ResetEquipmentLoss(float loss)
    {
        for (int i = 0; i < EquipmentItems.Length; i++)
        {
            if (i != (int)Equipment.Type.Shoes)
            {
                reduceComplete(EquipmentItems[i], loss);
            }
        }
    }

    public void ResetShoesLoss(float loss)
    {
        reduceComplete(EquipmentItems[(int)Equipment.Type.Shoes], loss);
    }

    /// <summary>
    /// Returns the loss applied to that weapon's slot, 0 when the slot is empty.
    /// </summary>
    public float ResetWeaponLoss(Weapon.Type type)
    {
        // Any type other than PrimaryWeapon or SecondWeapon picks the melee slot.
        Item weaponItem = type == Weapon.Type.PrimaryWeapon ? PrimaryWeapon : (type == Weapon.Type.SecondWeapon ? SecondWeapon : MeleeWeapon);
        return reduceComplete(weaponItem, weaponLoss);
    }

    private float reduceComplete(Item item, float loss)
    {
        if (item.resourceObj == null)
        {
            return 0;
        }
        // loss is a percent of the whole fill: 1 takes off 0.01, so a full item lasts about 100
        // such calls.
        item.completeImg.fillAmount -= loss / 100;
        if (item.completeImg.fillAmount <= 0)
        {
            // The name is read before the reset, while resourceObj still refers to the broken
            // item.
            string name = item.resourceObj.GetComponent<BaseObject>().GetName();
            item.ResetGridItem(true);
            if (LocalizationManager.instance.IsChinese())
            {
                UI_GameCanvas.controller.OnOpenBrokenPrompt(name + "损坏了");
            }
            else
            {
                UI_GameCanvas.controller.OnOpenBrokenPrompt(name + " is broken");
            }
            CareerController.Instance.people.CalculatePeopleParameters();
        }
        // Returns loss as given, even when the item broke; only an empty slot returns 0.
        return loss;
    }
}
