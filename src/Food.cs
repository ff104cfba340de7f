/*
 * Applies a food item's stat changes to a People object and formats its stats as a localized
 * tooltip. Only raw-edible food has any effect; other food only yields a text saying it must be
 * cooked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Food : MonoBehaviour
{
    public enum Type
    {
        CanEatRaw = 1,
        NoCanEatRaw = 2,
    }

    [Serializable]
    public class Data
    {
        [Header("Base")]
        [Tooltip("食物类型")]
        public Food.Type type = Food.Type.CanEatRaw;

        [Tooltip("食物名称")]
        public string Name;

        [Header("Main Parameter")]
        [Tooltip("健康值")]
        public float HP;
        [Tooltip("饱食度")]
        public float Satiety;
        [Tooltip("口渴值")]
        public float Thirsty;
        [Tooltip("疲劳值")]
        public float Fatigue;

        [Header("Other")]
        [Tooltip("附加状态")]
        public People.AdditionalStatus additionalStatus;
        [Tooltip("使用后产生的物品")]
        public GameObject ProduceObject;
    }

    public Data foodData;

    public void UseFood(People people)
    {
        Debug.Log("Use Food:" + this.foodData.Name);
        // Food that is not CanEatRaw changes nothing here, apart from the debug log.
        if (this.foodData.type == Food.Type.CanEatRaw)
        {
            people.HP += foodData.HP;
            people.satiety += foodData.Satiety;
            people.thirsty += foodData.Thirsty;
            people.fatigue += foodData.Fatigue;
            // Statuses are OR-ed in, so food adds flags without clearing any the person already
            // has.
            people.additionalStatus |= this.foodData.additionalStatus;

            // A by-product, if set, goes into the backpack using the sprite of its SpriteRenderer.
            if (this.foodData.ProduceObject != null)
                UI_GameCanvas.controller.BackpackPanel.PutBackpackItem(
                   this.foodData.ProduceObject.GetComponent<SpriteRenderer>().sprite, 1, this.foodData.ProduceObject, 1);
        }
    }


    /// <summary>
    /// Chooses the Chinese or English text from the localization manager's current language.
    /// </summary>
    public string GetFoodData()
    {
        if(DRADELIX.LocalizationManager.instance.IsChinese())
        {
            return getFoodDataCN();
        }
        else
        {
            return getFoodDataEN();
        }
    }


    private string getFoodDataEN()
    {
        if (this.foodData.type == Food.Type.CanEatRaw)
        {
            // Zero-valued stats are left out and each stat line ends with a newline; with HP 10,
            // Thirsty -5 and no status the result is two lines, HP:10 and Thirsty:-5, each
            // followed by a newline.
            string foodData = string.Empty;
            if (this.foodData.HP != 0) foodData += "HP:" + this.foodData.HP + "\n";
            if (this.foodData.Satiety != 0) foodData += "Satiety:" + this.foodData.Satiety + "\n";
            if (this.foodData.Thirsty != 0) foodData += "Thirsty:" + this.foodData.Thirsty + "\n";
            if (this.foodData.Fatigue != 0) foodData += "Fatigue:" + this.foodData.Fatigue + "\n";
            string statusName = People.ToFormatAdditionalStatusName(this.foodData.additionalStatus);
            // The status line comes last and has no trailing newline.
            if(statusName != string.Empty)foodData += "Additional:" + statusName;
            return foodData;
        }
        else
        {
            return "Need to be cooked and then eaten";
        }
    }

    private string getFoodDataCN()
    {
        // Same layout as the English text, with Chinese labels for every stat except HP.
        if (this.foodData.type == Food.Type.CanEatRaw)
        {
            string foodData = string.Empty;
            if (this.foodData.HP != 0) foodData += "HP:" + this.foodData.HP + "\n";
            if (this.foodData.Satiety != 0) foodData += "饱食:" + this.foodData.Satiety + "\n";
            if (this.foodData.Thirsty != 0) foodData += "水分:" + this.foodData.Thirsty + "\n";
            if (this.foodData.Fatigue != 0) foodData += "疲劳:" + this.foodData.Fatigue + "\n";
            string statusName = People.ToFormatAdditionalStatusName(this.foodData.additionalStatus);
            if (statusName != string.Empty) foodData += "增加状态:" + statusName;
            return foodData;
        }
        else
        {
            return "需要烹饪后再食用";
        }
    }
}
