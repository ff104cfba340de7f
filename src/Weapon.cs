/*
 * Equips weapons by swapping a used inventory item into the matching equipment slot. It then asks
 * the People object to recompute its stats, and it also formats weapon stats as localized text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{
    public enum Type
    {
        PrimaryWeapon = 1,//主武器
        SecondWeapon = 2,//副武器
        MeleeWeapon = 3,//近战武器
        /// <summary>
        /// Hand is the value Enemy's attack log uses for bare-handed attacks.
        /// </summary>
        Hand = 4,//徒手
    }

    [Serializable]
    public class Data
    {
        [Header("Base")]
        [Tooltip("武器类型")]
        public Weapon.Type type = Weapon.Type.MeleeWeapon;

        [Tooltip("武器名称")]
        public string Name;

        [Tooltip("武器攻击力")]
        public float Attack;

        [Tooltip("武器攻射击间隔，射速")]
        public float Interval;

        [Tooltip("武器攻击范围，开始攻击距离")]
        public float Distance;

        [Tooltip("使用的子弹")]
        public GameObject Bullet;
    }


    public Data weaponData;

    /// <summary>
    /// Swaps two grid items: weaponItem's sprite, count text, fill amount and resource are saved
    /// first because ResetGridItem(useItem) overwrites weaponItem, and the saved values are then
    /// written into useItem.
    /// </summary>
    public static void exchangeWeapon(Item weaponItem,Item useItem)
    {
        Sprite spriteTemp = weaponItem.showImg.sprite;
        string countTxtTemp = weaponItem.countTxt.text;
        float fillAmountTemp = weaponItem.completeImg.fillAmount;
        GameObject resourceObjTemp = weaponItem.resourceObj;
        weaponItem.ResetGridItem(useItem);
        useItem.ResetGridItem(true, spriteTemp, countTxtTemp, resourceObjTemp, fillAmountTemp);
    }



    public void UseWeapon(People people, Item useItem)
    {
        Debug.Log("Use Weapon:" + this.weaponData.Name);

        // Hand matches no case, so nothing is swapped, but the person's parameters are still
        // recalculated.
        switch (this.weaponData.type)
        {
            case Weapon.Type.PrimaryWeapon:
                exchangeWeapon(UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon, useItem);
                break;
            case Weapon.Type.SecondWeapon:
                exchangeWeapon(UI_GameCanvas.controller.EquipmentPanel.SecondWeapon, useItem);
                break;
            case Weapon.Type.MeleeWeapon:
                exchangeWeapon(UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon, useItem);
                break;
        } 
        people.CalculatePeopleParameters();
    }


    public string GetWeaponData()
    {
        if (DRADELIX.LocalizationManager.instance.IsChinese())
        {
            return getWeaponDataCN();
        }
        else
        {
            return getWeaponDataEN();
        }
    }

    /// <summary>
    /// Always prints all three stats, zero or not.
    /// </summary>
    private string getWeaponDataEN()
    {
        return "Attack:" + this.weaponData.Attack + "\n" +
            "Interval:" + this.weaponData.Interval + "\n" +
            "Distance:" + this.weaponData.Distance;
    }

    private string getWeaponDataCN()
    {
        // Unlike the English text, zero stats are skipped here, so a weapon with Interval 0 shows
        // only attack and distance.
        string weaponData = string.Empty;
        if (this.weaponData.Attack != 0) weaponData += "攻击力:" + this.weaponData.Attack + "\n";
        if (this.weaponData.Interval != 0) weaponData += "攻击间隔:" + this.weaponData.Interval + "\n";
        if (this.weaponData.Distance != 0) weaponData += "攻击距离:" + this.weaponData.Distance;
        return weaponData;
    }
}
