/*
 * Holds a wearable's type and stat bonuses. Using it swaps the used item with the equipment panel
 * slot at the index of its type, then has the survivor recompute its parameters. The Type values
 * therefore double as slot indices and must match the panel's slot order. GetEquipmentData builds
 * the localized stat text.
 */
using System;
using UnityEngine;

/// <summary>
/// Wearable item component; wearing one swaps it with the equipment slot of its type.
/// </summary>
public class Equipment : MonoBehaviour
{
    public enum Type
    {
        Clothes = 0,//衣服
        Shoes = 1,//鞋子
        Bag = 2,//背包
    }

    [Serializable]
    public class Data
    {
        [Header("Base")]
        [Tooltip("装备类型")]
        public Equipment.Type type = Equipment.Type.Clothes;

        [Tooltip("装备名称")]
        public string Name;

        [Tooltip("防御")]
        public float Defense;

        [Tooltip("保暖")]
        public float Warm;

        [Tooltip("移动速度")]
        public float MoveSpeed;

        [Tooltip("背包格子")]
        public int BackpackGridCount;

        [Tooltip("视野距离")]
        public float SightDistance;
    }

    public Data equipmentData;

    public void UseEquipment(People people, Item useItem)
    {
        Debug.Log("Use Equipment:" + this.equipmentData.Name);
        Weapon.exchangeWeapon(UI_GameCanvas.controller.EquipmentPanel.EquipmentItems[(int)this.equipmentData.type], useItem);
        // This runs after the swap so the recomputed parameters include the piece now worn.
        people.CalculatePeopleParameters();
    }

    public string GetEquipmentData()
    {
        bool isChinese = DRADELIX.LocalizationManager.instance.IsChinese();
        string equipmentData = string.Empty;
        // Zero stats are left out, and each shown stat gets its own line. For example, Defense 5,
        // Warm 0 and MoveSpeed 2 give "Defense:5\nMove Speed:2".
        if (this.equipmentData.Defense != 0) equipmentData += (isChinese ? "防御:" : "Defense:") + this.equipmentData.Defense + "\n";
        if (this.equipmentData.Warm != 0) equipmentData += (isChinese ? "保暖:" : "Warm:") + this.equipmentData.Warm + "\n";
        if (this.equipmentData.MoveSpeed != 0) equipmentData += (isChinese ? "移动速度:" : "Move Speed:") + this.equipmentData.MoveSpeed + "\n";
        if (this.equipmentData.BackpackGridCount != 0) equipmentData += (isChinese ? "背包格子:" : "Backpack Grids:") + this.equipmentData.BackpackGridCount + "\n";
        if (this.equipmentData.SightDistance != 0) equipmentData += (isChinese ? "视野:" : "Sight:") + this.equipmentData.SightDistance;
        // TrimEnd drops the trailing newline left when SightDistance is 0 and so is not the last
        // line written.
        return equipmentData.TrimEnd('\n');
    }
}
