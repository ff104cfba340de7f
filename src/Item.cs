using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One grid slot: the item's prefab, icon, count text and condition (fill of completeImg). A
/// locked slot shows its lock and takes nothing.
/// </summary>
public class Item : MonoBehaviour
{
    public Image showImg;
    public Text countTxt;
    public Image completeImg;
    public GameObject lockObj;
    [HideInInspector]
    public GameObject resourceObj;
    [HideInInspector]
    public bool isCanUse;

    public void ResetGridItem(Item item)
    {
        ResetGridItem(true, item.showImg.sprite, item.countTxt.text, item.resourceObj, item.completeImg.fillAmount);
    }

    public void ResetGridItem(bool canUse, Sprite sprite, string count, GameObject obj, float complete)
    {
        if (obj == null)
        {
            ResetGridItem(canUse);
            return;
        }
        isCanUse = canUse;
        lockObj.SetActive(!canUse);
        resourceObj = obj;
        showImg.enabled = true;
        showImg.sprite = sprite;
        countTxt.text = count;
        completeImg.enabled = !obj.GetComponent<BaseObject>().IsStack;
        completeImg.fillAmount = complete;
    }

    /// <summary>
    /// Empties the slot; canUse unlocks it, false locks it.
    /// </summary>
    public void ResetGridItem(bool canUse)
    {
        isCanUse = canUse;
        lockObj.SetActive(!canUse);
        resourceObj = null;
        showImg.enabled = false;
        showImg.sprite = null;
        countTxt.text = string.Empty;
        completeImg.enabled = false;
        completeImg.fillAmount = 1;
    }

    public void ResetGridItem(Item item, float count)
    {
        ResetGridItem(item);
        countTxt.text = count.ToString();
    }

    /// <summary>
    /// Restores a slot saved by GetItemData; an empty string empties it and keeps its lock.
    /// </summary>
    public void ResetGridItem(string itemData)
    {
        if (string.IsNullOrEmpty(itemData))
        {
            ResetGridItem(isCanUse);
            return;
        }
        string[] data = itemData.Split('|');
        GameObject obj = DataManager.Instance.GetResourceObj(data[0]);
        ResetGridItem(true, obj.GetComponent<SpriteRenderer>().sprite, data[1], obj, float.Parse(data[2]));
    }

    /// <summary>
    /// "ID|count|condition", or an empty string for an empty slot.
    /// </summary>
    public string GetItemData()
    {
        if (resourceObj == null)
        {
            return string.Empty;
        }
        return resourceObj.GetComponent<BaseObject>().ID + "|" + countTxt.text + "|" + completeImg.fillAmount;
    }

    public void OnItemClick()
    {
        UI_GameCanvas.controller.BackpackPanel.OnItemClick(this);
    }
}
