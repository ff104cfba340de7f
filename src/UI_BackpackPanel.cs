/*
 * Keeps the survivor's backpack slots. A slot is empty when its resourceObj is null and usable
 * when isCanUse is set, and its count lives only as countTxt text that each method parses back
 * with float.Parse. Adding, taking and using items change slots through ResetGridItem and then
 * call ResetBackpackUseData, which totals the weight. While the found panel is open, clicks move
 * slots between it and the backpack; otherwise a click opens the info view, and its use button
 * acts on the slot chosen there.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DRADELIX;

/// <summary>
/// The survivor's backpack: usable slots follow the survivor's grid count, the weight is shown
/// against the allowed weight, and a clicked slot shows what the item is and how to use it.
/// </summary>
public class UI_BackpackPanel : MonoBehaviour
{
    /// <summary>
    /// Slot order matters: ResetNewBackpack unlocks from the front, and IsHaveTheResource takes
    /// items from the back.
    /// </summary>
    public Item[] items;
    public Text weightTxt;

    [Space(10)]
    [Header("物品信息")]
    public GameObject itemInfoObj;
    public Text itemNameTxt;
    public Text itemDataTxt;
    public GameObject useBtnObj;

    [HideInInspector]
    public float allWeight;

    /// <summary>
    /// Set by showItemInfo and read by OnUseClick, so the info view must have been opened before
    /// its use button is pressed.
    /// </summary>
    private Item selectItem;

    public void OnOpenBackpackPanel()
    {
        gameObject.SetActive(true);
        itemInfoObj.SetActive(false);
        ResetBackpackUseData();
    }

    public void OnCloseBackpackPanel(bool isSave)
    {
        gameObject.SetActive(false);
        if (isSave)
        {
            DataManager.Instance.SaveGameData();
        }
    }

    /// <summary>
    /// Returns the count that did not fit. Stacks of the same ID are topped up first.
    /// </summary>
    public float PutBackpackItem(Sprite sp, float count, GameObject obj, float complete = 1)
    {
        // obj must carry a BaseObject, whose ID, IsStack and StackCount decide where the items go.
        BaseObject baseObject = obj.GetComponent<BaseObject>();
        if (baseObject.IsStack)
        {
            // The first pass tops up stacks of the same ID: with StackCount 10, a slot at 7 and
            // count 5, the slot becomes 10 and 2 are left.
            for (int i = 0; i < items.Length && count > 0; i++)
            {
                if (items[i].resourceObj != null && items[i].resourceObj.GetComponent<BaseObject>().ID == baseObject.ID)
                {
                    float curCount = float.Parse(items[i].countTxt.text);
                    float addCount = Mathf.Min(count, baseObject.StackCount - curCount);
                    if (addCount > 0)
                    {
                        items[i].ResetGridItem(items[i], curCount + addCount);
                        count -= addCount;
                    }
                }
            }
        }
        // The second pass fills empty usable slots in order, with up to StackCount each for
        // stackable items and one per slot otherwise; what still does not fit is returned.
        for (int i = 0; i < items.Length && count > 0; i++)
        {
            if (items[i].isCanUse && items[i].resourceObj == null)
            {
                float addCount = baseObject.IsStack ? Mathf.Min(count, baseObject.StackCount) : 1;
                items[i].ResetGridItem(true, sp, addCount.ToString(), obj, complete);
                count -= addCount;
            }
        }
        ResetBackpackUseData();
        return count;
    }

    public float GetItemsRescoureCount(string id)
    {
        float count = 0;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null && items[i].resourceObj.GetComponent<BaseObject>().ID == id)
            {
                count += float.Parse(items[i].countTxt.text);
            }
        }
        return count;
    }

    /// <summary>
    /// True when the backpack holds count of the item; with consume, that count is taken out.
    /// </summary>
    public bool IsHaveTheResource(string id, float count, bool consume)
    {
        // The total is checked first, so nothing is taken unless the whole count is there.
        if (GetItemsRescoureCount(id) < count)
        {
            return false;
        }
        // This loop runs only with consume and goes from the last matching slot backwards: slots
        // of 4 then 3, asked for 5, give 3 from the later slot and 2 from the earlier, which keeps
        // 2.
        for (int i = items.Length - 1; i >= 0 && consume && count > 0; i--)
        {
            if (items[i].resourceObj != null && items[i].resourceObj.GetComponent<BaseObject>().ID == id)
            {
                float curCount = float.Parse(items[i].countTxt.text);
                float takeCount = Mathf.Min(curCount, count);
                ReduceCount(items[i], takeCount);
                count -= takeCount;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses up one resurrection item, if the backpack has one.
    /// </summary>
    public bool IsHaveResurrectionObject()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null && items[i].resourceObj.GetComponent<BaseObject>().IsResurrection)
            {
                ReduceCount(items[i], 1);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds only the first blood bag and uses nothing up; null means there is none.
    /// </summary>
    public Item GetBloodBagMedicine()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null && items[i].resourceObj.GetComponent<Medicine>() != null && items[i].resourceObj.GetComponent<Medicine>().medicineData.type == Medicine.Type.BloodBag)
            {
                return items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns what is left in the slot; a slot at 0 is emptied.
    /// </summary>
    public float ReduceCount(Item item, float count)
    {
        float leftCount = float.Parse(item.countTxt.text) - count;
        // Taking more than the slot holds, e.g. 3 from 2, empties it and reports 0, never a
        // negative count.
        if (leftCount <= 0)
        {
            leftCount = 0;
            item.ResetGridItem(true);
        }
        else
        {
            item.ResetGridItem(item, leftCount);
        }
        ResetBackpackUseData();
        return leftCount;
    }

    public void RemoveAllResources()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].ResetGridItem(items[i].isCanUse);
        }
        ResetBackpackUseData();
    }

    /// <summary>
    /// The first people.backpackGridCount slots are usable, the rest locked.
    /// </summary>
    public void ResetNewBackpack()
    {
        int gridCount = CareerController.Instance.people.backpackGridCount;
        for (int i = 0; i < items.Length; i++)
        {
            // With a grid count of 8, slots from index 8 on are reset with false; locked slots
            // below it are reset with true, and usable ones keep their contents.
            if (i >= gridCount)
            {
                items[i].ResetGridItem(false);
            }
            else if (!items[i].isCanUse)
            {
                items[i].ResetGridItem(true);
            }
        }
    }

    public void ResetBackpackUseData()
    {
        People people = CareerController.Instance.people;
        // Starts from people.GetVehicleWeight() and adds Weight times count for each filled slot:
        // two items of 0.5 and one of 3 add 4.
        allWeight = people.GetVehicleWeight();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null)
            {
                allWeight += items[i].resourceObj.GetComponent<BaseObject>().Weight * float.Parse(items[i].countTxt.text);
            }
        }
        if (LocalizationManager.instance.IsChinese())
        {
            // The 0.## format drops trailing zeros, so 4.50 shows as 4.5 and 4 as 4.
            weightTxt.text = "负重:" + allWeight.ToString("0.##") + "/" + people.weight;
        }
        else
        {
            weightTxt.text = "Weight:" + allWeight.ToString("0.##") + "/" + people.weight;
        }
    }

    public void SetAllItemValue2TempValue()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null)
            {
                BaseObject baseObject = items[i].resourceObj.GetComponent<BaseObject>();
                baseObject.tempValue = baseObject.Value;
            }
        }
    }

    /// <summary>
    /// While the found panel is open a click moves a slot between it and the backpack; otherwise a
    /// backpack slot shows its item.
    /// </summary>
    public void OnItemClick(Item item)
    {
        UI_ToBeFoundPanel foundPanel = UI_GameCanvas.controller.ToBeFoundPanel;
        if (item.resourceObj == null)
        {
            return;
        }
        // A found-panel slot goes into the backpack with its completeImg fill as completeness;
        // what did not fit stays in the found slot, and otherwise that slot is emptied.
        if (foundPanel.gameObject.activeSelf && Array.IndexOf(foundPanel.items, item) >= 0)
        {
            float leftCount = PutBackpackItem(item.showImg.sprite, float.Parse(item.countTxt.text), item.resourceObj, item.completeImg.fillAmount);
            if (leftCount > 0)
            {
                item.ResetGridItem(item, leftCount);
            }
            else
            {
                item.ResetGridItem(true);
            }
        }
        else if (foundPanel.gameObject.activeSelf && Array.IndexOf(items, item) >= 0)
        {
            // A backpack slot moves whole to the first empty usable found slot; with none free,
            // the click does nothing.
            Item emptyItem = Array.Find(foundPanel.items, i => i.isCanUse && i.resourceObj == null);
            if (emptyItem != null)
            {
                emptyItem.ResetGridItem(item);
                item.ResetGridItem(true);
                ResetBackpackUseData();
            }
        }
        else if (Array.IndexOf(items, item) >= 0)
        {
            showItemInfo(item);
        }
    }

    private void showItemInfo(Item item)
    {
        selectItem = item;
        itemInfoObj.SetActive(true);
        GameObject obj = item.resourceObj;
        itemNameTxt.text = obj.GetComponent<BaseObject>().GetName();
        useBtnObj.SetActive(true);
        // The first matching component decides the text; items with none of these four components
        // show no data and no use button.
        if (obj.GetComponent<Food>() != null)
        {
            itemDataTxt.text = obj.GetComponent<Food>().GetFoodData();
        }
        else if (obj.GetComponent<Medicine>() != null)
        {
            itemDataTxt.text = obj.GetComponent<Medicine>().GetMedicineData();
        }
        else if (obj.GetComponent<Weapon>() != null)
        {
            itemDataTxt.text = obj.GetComponent<Weapon>().GetWeaponData();
        }
        else if (obj.GetComponent<Equipment>() != null)
        {
            itemDataTxt.text = obj.GetComponent<Equipment>().GetEquipmentData();
        }
        else
        {
            itemDataTxt.text = string.Empty;
            useBtnObj.SetActive(false);
        }
    }

    /// <summary>
    /// Food and medicine are used up one at a time; weapons and equipment swap with their slot.
    /// </summary>
    public void OnUseClick()
    {
        People people = CareerController.Instance.people;
        GameObject obj = selectItem.resourceObj;
        // The selected slot may have been emptied since the info view opened; then the view just
        // closes.
        if (obj == null)
        {
            itemInfoObj.SetActive(false);
            return;
        }
        if (obj.GetComponent<Food>() != null)
        {
            // Only CanEatRaw food is eaten; other food leaves the slot as it was, though stats and
            // weight are still refreshed.
            if (obj.GetComponent<Food>().foodData.type == Food.Type.CanEatRaw)
            {
                obj.GetComponent<Food>().UseFood(people);
                ReduceCount(selectItem, 1);
            }
        }
        else if (obj.GetComponent<Medicine>() != null)
        {
            obj.GetComponent<Medicine>().UseMedicine(people);
            ReduceCount(selectItem, 1);
        }
        else if (obj.GetComponent<Weapon>() != null)
        {
            // Weapons and equipment are handed the slot itself, and nothing is subtracted here.
            obj.GetComponent<Weapon>().UseWeapon(people, selectItem);
        }
        else if (obj.GetComponent<Equipment>() != null)
        {
            obj.GetComponent<Equipment>().UseEquipment(people, selectItem);
        }
        UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment(people);
        ResetBackpackUseData();
        // The info view stays on the same slot while it holds something, so an item can be used
        // again without reselecting.
        if (selectItem.resourceObj != null)
        {
            showItemInfo(selectItem);
        }
        else
        {
            itemInfoObj.SetActive(false);
        }
    }
}
