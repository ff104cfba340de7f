/*
 * Drives one shared grid of item slots for whatever the player has opened: explore finds, a
 * warehouse or vehicle store, task, harvest, supply or purchase rewards, or a trader's offer. Each
 * Show method stores the map, calls initFoundGridPanel to reset the buttons, title, height and
 * usable slots for that map type, then fills slots through Item.ResetGridItem. Items move between
 * these slots and the backpack panel, and any amount that does not fit is written back into the
 * source slot. Closing goes through OnCloseClick or OnExchangeClick, which may save the slots as
 * warehouse data and then empty them.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;
using System.Collections;
using System.Collections.Generic;

public class UI_ToBeFoundPanel : MonoBehaviour
{
    public Text foundFromNameTxt;
    public GameObject closeBtnObj;
    public GameObject putToWarhouseBtnObj;
    public GameObject extendHouseBtnObj;
    public GameObject exitVehicleBtnObj;
    public GameObject exchangeBtnObj;

    [Space(10)]
    [Header("市场")]
    public Text exchangeTxt;
    public Button exchangeBtn;

    [Space(10)]
    [Header("格子面板")]
    public RectTransform itemsScrollPanelTF;
    public GridLayoutGroup itemGridLayout;
    public Scrollbar exploreScrollbar;
    /// <summary>
    /// Fixed pool of slot views. Each slot's resourceObj and countTxt text are read back as its
    /// content and amount, so a filled slot's count text must parse as a number.
    /// </summary>
    public Item[] items;

    [HideInInspector]
    public Map exploreMap;
    /// <summary>
    /// Total tempValue of the trader's offer when it opened; the slot total must reach this for a
    /// trade.
    /// </summary>
    private float initMarketValue;
    private bool isChinese;

    /// <summary>
    /// Handle of the polling coroutine started for the market.
    /// </summary>
    private Coroutine checkExchage;

    /// <summary>
    /// Every branch except Market closes the black overlay and the backpack and empties the slots.
    /// Only warehouse (CanUse) and vehicle (CanUseMove) contents are saved. Normal and Hide pass
    /// the map's exploreResult to the backpack close instead of true. Market does nothing here
    /// because its close button is hidden, and leaving goes through OnExchangeClick.
    /// </summary>
    public void OnCloseClick()
    {
        switch (exploreMap.mapData.type)
        {
            case Map.Type.Task:
            case Map.Type.Plant:
            case Map.Type.Supply:
            case Map.Type.IAP:
                {
                    UI_GameCanvas.controller.OnCloseBlackPanel();
                    UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
                    closeToBeFoundPanel(false);
                }
                break;
            case Map.Type.CanUse:
                {
                    UI_GameCanvas.controller.OnCloseBlackPanel();
                    UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
                    closeToBeFoundPanel(true);
                }
                break;
            case Map.Type.CanUseMove:
                {
                    UI_GameCanvas.controller.OnCloseBlackPanel();
                    UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
                    closeToBeFoundPanel(true);
                }
                break;
            case Map.Type.Market:
                break;
            case Map.Type.Normal:
            case Map.Type.Hide:
                {
                    UI_GameCanvas.controller.OnCloseBlackPanel();
                    UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(exploreMap.exploreResult);
                    closeToBeFoundPanel(false);
                }
                break;
        }
    }

    #region InitExploreItems
    /// <summary>
    /// Lays out what a map has revealed, one resource after another in slot order, and stops
    /// silently when slots run out.
    /// </summary>
    public void ShowExploreResources(Map map)
    {
        exploreMap = map;
        initFoundGridPanel();
        int count = 0;
        List<Map.ResourcesToBeFound> resources = exploreMap.triggerFindresources;
        for (int i = 0; i < resources.Count; i++)
        {
            // Entries with a count of zero or less are skipped.
            if (resources[i].count > 0)
            {
                Map.ResourcesToBeFound resource = resources[i];
                BaseObject obj = resource.resourceObj.GetComponent<BaseObject>();
                if (obj.IsStack)
                {
                    // Slots this stack needs, by ceiling division: count 25 and stack size 10 give
                    // 25/10 = 2 plus 1 for the remainder, so 3 slots.
                    int fill = Mathf.CeilToInt(resource.count) / Mathf.CeilToInt(obj.StackCount) + ((Mathf.CeilToInt(resource.count) % Mathf.CeilToInt(obj.StackCount) == 0) ? 0 : 1);
                    
                    for (int j = 0; j < fill; j++)
                    {
                        if (count < items.Length)
                        {
                            if (j == fill - 1)
                            {
                                // Full stacks go in every slot but the last, which takes the
                                // remainder. With 25 and 10 the slots hold 10, 10 and 5. With 20
                                // the remainder is 0 and is replaced by 10, so the last slot is
                                // full too.
                                float countOfLast = resource.count % obj.StackCount;
                                if (countOfLast == 0)
                                {
                                    countOfLast = obj.StackCount;
                                }
                                items[count].ResetGridItem(true, resource.resourceObj.GetComponent<SpriteRenderer>().sprite, countOfLast.ToString(), resource.resourceObj, 1);
                            }
                            else
                            {
                                items[count].ResetGridItem(true, resource.resourceObj.GetComponent<SpriteRenderer>().sprite, obj.StackCount.ToString(), resource.resourceObj, 1);
                            }
                            count++;
                        }
                    }
                }
                else
                {
                    for (int d = 0; d < resource.count; d++)
                    {
                        if (count < items.Length)
                        {
                            // Non-stacking finds take one slot per unit, each with a random
                            // completion. Random.Range(0.8f, 1f) picks the upper bound, so the
                            // value lies between 0.4 and a bound somewhere from 0.8 to 1.
                            items[count].ResetGridItem(true, resource.resourceObj.GetComponent<SpriteRenderer>().sprite, "1", resource.resourceObj, Random.Range(0.4f, Random.Range(0.8f, 1f)));
                            count++;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region InitDepositItems
    /// <summary>
    /// Restores a saved store: one saved string per slot is passed to ResetGridItem in order, so
    /// the saved array must not be longer than items.
    /// </summary>
    public void ShowDepositResources(Map map) {
        exploreMap = map;
        initFoundGridPanel();
        UI_GameCanvas.controller.OnOpenBlackPanel();
        string [] itemsData = DataManager.Instance.GetWarehouseItemData(exploreMap.mapData.MapID);
        for (int i = 0; i < itemsData.Length; i++)
        {
            items[i].ResetGridItem(itemsData[i]);
        }
    }
    #endregion

    #region InitSupplyAwardItems
    //任务 
    public void ShowTaskAwardResources(Map map, Task task) {
        // Rewards are added in turn, so a later reward of the same stacking kind can top up slots
        // filled by an earlier one.
        exploreMap = map;
        initFoundGridPanel();
        for (int i = 0; i < task.taskData.Rewards.Length; i++)
        {
            putAwardResources(task.taskData.Rewards[i].RewardObj, task.taskData.Rewards[i].RewardCount);
        }
    }

    public void ShowPlateAwardResources(Map map, PlateController.Plate plate) {
        exploreMap = map;
        initFoundGridPanel();
        putAwardResources(plate.Harvest.HarvestObj, plate.Harvest.HarvestCount);
    }

    public void ShowSupplyAwardResources(Map map, UI_SupplyPanel.Supply supply)
    {
        exploreMap = map;
        initFoundGridPanel();
        for (int i = 0; i < supply.supplyAward.Length; i++)
        {
            putAwardResources(supply.supplyAward[i].supplyObj, supply.supplyAward[i].supplyCount);
        }
    }

    //商城
    public void ShowIAPProductResources(Map map, GameObject productObj, float productCount)
    {
        exploreMap = map;
        initFoundGridPanel();
        putAwardResources(productObj, productCount);
    }

    /// <summary>
    /// Adds count units of obj to the grid, merging stacks where it can. For stacking objects the
    /// slots are walked in index order. A slot holding the same ID below its stack size is topped
    /// up, a full one is skipped, and an empty slot takes up to a full stack. Example with stack
    /// size 10: slot 0 holds 7 and 8 are added; slot 0 becomes 10, and the 5 left go into the next
    /// empty slot. Because the walk is by index, an empty slot that comes before a matching slot is
    /// filled first.
    /// </summary>
    private void putAwardResources(GameObject obj, float count)
    {
        if (obj.GetComponent<BaseObject>().IsStack)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].resourceObj != null && items[i].resourceObj.GetComponent<BaseObject>().ID == obj.GetComponent<BaseObject>().ID)
                {
                    float maxCount = items[i].resourceObj.GetComponent<BaseObject>().StackCount;
                    float curCount = float.Parse(items[i].countTxt.text);
                    if (curCount >= maxCount)
                    {
                        continue;
                    }
                    if (curCount + count <= maxCount)
                    {
                        items[i].ResetGridItem(items[i], curCount + count);
                        return;
                    }
                    else
                    {
                        items[i].ResetGridItem(items[i], maxCount);
                        count -= (maxCount - curCount);
                    }
                }
                else if (items[i].resourceObj == null)
                {
                    if (count <= obj.GetComponent<BaseObject>().StackCount)
                    {
                        Debug.Log(i);
                        items[i].ResetGridItem(true, obj.GetComponent<SpriteRenderer>().sprite, count.ToString(), obj, 1f);
                        Debug.Log(obj.name);
                        return;
                    }
                    else
                    {
                        items[i].ResetGridItem(true, obj.GetComponent<SpriteRenderer>().sprite, obj.GetComponent<BaseObject>().StackCount.ToString(), obj, 1f);
                        count -= obj.GetComponent<BaseObject>().StackCount;
                    }
                }
            }
        }
        else
        {
            // Non-stacking objects take one empty slot per unit, and units beyond the free slots
            // are not placed.
            int fillCount = 0;
            for (int j = 0; j < count; j++)
            {
                for (int k = 0; k < items.Length; k++)
                {
                    if (items[k].resourceObj == null)
                    {
                        items[k].ResetGridItem(true, obj.GetComponent<SpriteRenderer>().sprite, "1", obj, 1f);
                        fillCount++;
                        break;
                    }
                }
            }
            if (fillCount == count)
            {
                return;
            }
        }
    }
    #endregion

    #region ExchangeProcess
    /// <summary>
    /// Fills empty slots with the trader's offer. Each configured resource appears with its own
    /// probability, at a random completion rate between 0.3 and 1.
    /// </summary>
    public void ShowMarketResources(Map map)
    {

        exploreMap = map;
        initFoundGridPanel();
        isChinese = LocalizationManager.instance.IsChinese();
        UI_GameCanvas.controller.BackpackPanel.SetAllItemValue2TempValue();
        for (int k = 0; k < map.mapData.ResourcesToBeFounds.Length; k++)
        {
            if (Random.Range(0f, 1f) <= map.mapData.ResourcesToBeFounds[k].probability)
            {
                Map.ResourcesToBeFound resource = map.mapData.ResourcesToBeFounds[k];
                int index = getTheNullGridItemIndex(items.Length);
                if (index != -1)
                {
                    float rate = Random.Range(0.3f, 1f);
                    items[index].ResetGridItem(true, resource.resourceObj.GetComponent<SpriteRenderer>().sprite, resource.count.ToString(), resource.resourceObj, rate);
                    // The offered resource is priced at 1.2 times its Value scaled by the rate:
                    // Value 50 and rate 0.5 give tempValue 30. tempValue lives on the prefab's
                    // BaseObject, so every slot holding that prefab reads the same price.
                    resource.resourceObj.GetComponent<BaseObject>().tempValue = resource.resourceObj.GetComponent<BaseObject>().Value * 1.2f * rate;
                }
            }
        }

        // Baseline the player must match, measured once after all offer slots are filled.
        initMarketValue = getAllItemsValue();

        // Starts the polling that keeps the trade text and button up to date while the panel is
        // open.
        checkExchage = StartCoroutine(IE_checkExchageResult());
    }

    /// <summary>
    /// The trade succeeds only when the current slot total is at least the opening value. The map
    /// then starts cooling down and the panel closes without saving.
    /// </summary>
    public void OnExchangeClick()
    {
        if (getAllItemsValue() >= initMarketValue)
        {
            exploreMap.StartCoolingMap();
            UI_GameCanvas.controller.OnCloseBlackPanel();
            UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
            closeToBeFoundPanel(false);
        }
        else {
            Debug.Log("交易不成立");
        }
    }

    /// <summary>
    /// Sums tempValue times the parsed slot count over every filled slot.
    /// </summary>
    private float getAllItemsValue()
    {
        float value = 0;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null)
            {
                value += items[i].resourceObj.GetComponent<BaseObject>().tempValue * float.Parse(items[i].countTxt.text);
            }
        }
        Debug.Log("Market Value:" + value);
        return value;
    }

    /// <summary>
    /// Every 0.3 seconds, re-values the slots and sets the label and button. With an opening value
    /// of 100, a total of 130 or more reads as generous, 100 up to 130 can exchange, and below 100
    /// disables the button. The language branch is chosen once, from the flag set when the market
    /// opened.
    /// </summary>
    IEnumerator IE_checkExchageResult()
    {
        if (isChinese)
        {
            while (true)
            {
                // WaitForSeconds runs on scaled time, so polling pauses while Time.timeScale is 0.
                yield return new WaitForSeconds(0.3f);
                float allValue = getAllItemsValue();
                if (allValue >= initMarketValue * 1.3f)
                {
                    exchangeTxt.text = "你很慷慨";
                    exchangeBtn.interactable = true;
                }
                else if (allValue >= initMarketValue)
                {
                    exchangeTxt.text = "可以交换";
                    exchangeBtn.interactable = true;
                }
                else
                {
                    exchangeBtn.interactable = false;
                    exchangeTxt.text = "不可以交换";
                }
            }
        }
        else
        {
            while (true)
            {
                yield return new WaitForSeconds(0.3f);
                float allValue = getAllItemsValue();
                if (allValue >= initMarketValue * 1.3f)
                {
                    exchangeBtn.interactable = true;
                    exchangeTxt.text = "You're generous!";
                }
                else if (allValue >= initMarketValue)
                {
                    exchangeBtn.interactable = true;
                    exchangeTxt.text = "Can exchange";
                }
                else
                {
                    exchangeBtn.interactable = false;
                    exchangeTxt.text = "Can not exchange";
                }
            }
        }
    }
    #endregion

    #region ExtendGrid
    /// <summary>
    /// Turns on the slots from start up to, but not including, end.
    /// </summary>
    public void ExtendGrid(int start,int end) {
        for (int i = start; i < end; i++)
        {
            items[i].ResetGridItem(true);
        }
    }
    #endregion

    #region TransitItems
    /// <summary>
    /// Moves every filled slot into the backpack. PutBackpackItem's result is used as the amount
    /// left over: that amount stays in this slot, and the slot is emptied when it is 0.
    /// </summary>
    public void OnCollectAll2Backpack() {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj != null)
            {
                float fillCount = UI_GameCanvas.controller.BackpackPanel.PutBackpackItem(items[i].showImg.sprite, float.Parse(items[i].countTxt.text), items[i].resourceObj, items[i].completeImg.fillAmount);
                if (fillCount > 0)
                {
                    items[i].ResetGridItem(items[i], fillCount);
                }
                else
                {
                    items[i].ResetGridItem(true);
                }
            }
        }
        // Backpack totals are recomputed once, after all slots are moved.
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
    }

    /// <summary>
    /// Reverse direction: each backpack slot is pushed into this grid through PutWarehouseItem, and
    /// what does not fit stays in the backpack slot.
    /// </summary>
    public void OnPutDownAll2Warehouse() {
        Item[] backpackItems = UI_GameCanvas.controller.BackpackPanel.items;
        for (int i = 0; i < backpackItems.Length; i++)
        {
            if (backpackItems[i].resourceObj != null)
            {
                float fillCount = PutWarehouseItem(backpackItems[i].showImg.sprite, float.Parse(backpackItems[i].countTxt.text), backpackItems[i].resourceObj, backpackItems[i].completeImg.fillAmount);
                if (fillCount > 0)
                {
                    backpackItems[i].ResetGridItem(backpackItems[i], fillCount);
                }
                else
                {
                    backpackItems[i].ResetGridItem(true);
                }
            }
        }
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
    }

    /// <summary>
    /// Returns the amount that could not be placed, or 0 when all of it fit. Stacking objects first
    /// top up slots of the same ID anywhere in items. Whatever is left then goes, all of it, into
    /// the first empty slot among the first gridCount slots.
    /// </summary>
    public float PutWarehouseItem(Sprite sp, float count, GameObject obj,float complete)
    {

        if (obj.GetComponent<BaseObject>().IsStack)
        {
            for (int i = 0; i < items.Length; i++)
            {

                if (items[i].resourceObj && items[i].resourceObj.GetComponent<BaseObject>().ID == obj.GetComponent<BaseObject>().ID)
                {
                    float curCount = float.Parse(items[i].countTxt.text);
                    float maxCount = items[i].resourceObj.GetComponent<BaseObject>().StackCount;
                    if (curCount + count <= maxCount)
                    {
                        items[i].ResetGridItem(items[i], curCount + count);
                        return 0;
                    }
                    else
                    {
                        items[i].ResetGridItem(items[i], maxCount);
                        count -= (maxCount - curCount);
                    }
                }
            }
        }
        // gridCount comes from the warehouse or vehicle component on the map. A map with neither
        // gives 0, so no slot is checked and the whole count is returned.
        int gridCount = 0;
        if (exploreMap.GetComponent<ExtendHouse>() != null)
        {
            gridCount = exploreMap.GetComponent<ExtendHouse>().GetGridCount(exploreMap.mapData.MapID);
        }
        else if (exploreMap.GetComponent<Vehicle>() != null)
        {
            gridCount = exploreMap.GetComponent<Vehicle>().vehicleData.GridCount;
        }

        int index = getTheNullGridItemIndex(gridCount);
        if (index != -1)
        {
            items[index].ResetGridItem(true, sp, count.ToString(), obj, complete);
            return 0;
        }
        return count;
    }
    #endregion

    #region PanelController
    /// <summary>
    /// Index of the first empty slot among the first checkCount slots, or -1. checkCount must not
    /// exceed items.Length.
    /// </summary>
    private int getTheNullGridItemIndex(int checkCount)
    {
        for (int i = 0; i < checkCount; i++)
        {
            if (items[i].resourceObj == null)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Must run after exploreMap is set, because the title and the switch read its type. Hides the
    /// optional buttons and sets the content to four rows (cell height 100 and spacing 10 give
    /// 430), then shows what the map type needs.
    /// </summary>
    private void initFoundGridPanel()
    {
        gameObject.SetActive(true);
        exploreScrollbar.value = 1;
        itemsScrollPanelTF.sizeDelta = new Vector2(itemsScrollPanelTF.sizeDelta.x, itemGridLayout.cellSize.y * 4 + itemGridLayout.spacing.y * 3);
        closeBtnObj.SetActive(true);
        exchangeBtnObj.SetActive(false);
        exitVehicleBtnObj.SetActive(false);
        extendHouseBtnObj.SetActive(false);
        putToWarhouseBtnObj.SetActive(false);
        setFoundName();

        switch (exploreMap.mapData.type)
        {
            case Map.Type.CanUse:
                {
                    extendHouseBtnObj.SetActive(true);
                    putToWarhouseBtnObj.SetActive(true);
                    // Only the first gridCount slots are usable in a warehouse, and the rest are
                    // turned off.
                    int gridCount = exploreMap.GetComponent<ExtendHouse>().GetGridCount(exploreMap.mapData.MapID);
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (i < gridCount)
                        {
                            items[i].ResetGridItem(true);
                        }
                        else
                        {
                            items[i].ResetGridItem(false);
                        }
                    }
                }
                break;
            case Map.Type.CanUseMove:
                {
                    putToWarhouseBtnObj.SetActive(true);
                    // The exit button appears only when the player is in this very vehicle,
                    // matched by MapID.
                    if (CareerController.Instance.people.GetPeopleVehicleMap() && exploreMap.mapData.MapID == CareerController.Instance.people.GetPeopleVehicleMap().mapData.MapID)
                    {
                        exitVehicleBtnObj.SetActive(true);
                    }
                    int gridCount = exploreMap.GetComponent<Vehicle>().vehicleData.GridCount;
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (i < gridCount)
                        {
                            items[i].ResetGridItem(true);
                        }
                        else
                        {
                            items[i].ResetGridItem(false);
                        }
                    }
                }
                break;
            case Map.Type.Market:
                {
                    exchangeBtnObj.SetActive(true);
                    closeBtnObj.SetActive(false);
                    // The market grid is three rows tall and every slot is usable. Close is
                    // hidden, so the way out is a successful exchange.
                    itemsScrollPanelTF.sizeDelta = new Vector2(itemsScrollPanelTF.sizeDelta.x, itemGridLayout.cellSize.y * 3 + itemGridLayout.spacing.y * 2);
                    for (int i = 0; i < items.Length; i++)
                    {
                       items[i].ResetGridItem(true);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Sets the title by map type and language. Vehicles use the map's own name, and a type not
    /// listed keeps the previous text.
    /// </summary>
    private void setFoundName() {
        if (LocalizationManager.instance.IsChinese())
        {
            switch (exploreMap.mapData.type)
            {
                case Map.Type.Task:
                    {
                        foundFromNameTxt.text = "任务奖励";
                    }
                    break;
                case Map.Type.Plant:
                    {
                        foundFromNameTxt.text = "种植收获";
                    }
                    break;
                case Map.Type.CanUse:
                    {
                        foundFromNameTxt.text = "仓库";
                    }
                    break;
                case Map.Type.CanUseMove:
                    {
                        foundFromNameTxt.text = exploreMap.mapData.NameCN;
                    }
                    break;
                case Map.Type.Market:
                    {
                        foundFromNameTxt.text = "商人";
                    }
                    break;
                case Map.Type.Normal:
                case Map.Type.Hide:
                    {
                        foundFromNameTxt.text = "探索资源";
                    }
                    break;
                case Map.Type.Supply:
                    {
                        foundFromNameTxt.text = "广告补给";
                    }
                    break;
                case Map.Type.IAP:
                    {
                        foundFromNameTxt.text = "内购补给";
                    }
                    break;
            }
        }
        else {
            switch (exploreMap.mapData.type)
            {
                case Map.Type.Task:
                    {
                        foundFromNameTxt.text = "Task Award";
                    }
                    break;
                case Map.Type.Plant:
                    {
                        foundFromNameTxt.text = "Planting Harvest";
                    }
                    break;
                case Map.Type.CanUse:
                    {
                        foundFromNameTxt.text = "Warehouse";
                    }
                    break;
                case Map.Type.CanUseMove:
                    {
                        foundFromNameTxt.text = exploreMap.mapData.Name;
                    }
                    break;
                case Map.Type.Market:
                    {
                        foundFromNameTxt.text = "Businessman";
                    }
                    break;
                case Map.Type.Normal:
                case Map.Type.Hide:
                    {
                        foundFromNameTxt.text = "Exploring Resources";
                    }
                    break;
                case Map.Type.Supply:
                    {
                        foundFromNameTxt.text = "Ads Supply";
                    }
                    break;
                case Map.Type.IAP:
                    {
                        foundFromNameTxt.text = "Purchase Supply";
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Saves before the slots are cleared, since the save reads items. Then every slot is reset and
    /// the map reference dropped.
    /// </summary>
    private void closeToBeFoundPanel(bool isSave) {
        gameObject.SetActive(false);
        if (isSave)
        {
            DataManager.Instance.SaveWarehouseData(exploreMap.mapData.MapID,items);
        }
        for (int i = 0; i < items.Length; i++)
        {
            items[i].ResetGridItem(false);
        }
        exploreMap = null;
    }

    /// <summary>
    /// Runs only when the player can act: it leaves the vehicle, closes this panel and updates the
    /// vehicle state in the UI.
    /// </summary>
    public void OnExitVehicleClick() {
        if (CareerController.Instance.people.IsCanOperation())
        {
            CareerController.Instance.people.ExitVehicle();
            OnCloseClick();
            UI_GameCanvas.controller.ResetVehivleState(false);
        }
    }

    #endregion

    /// <summary>
    /// Total weight of the slots, weight times count for each. It is 0 while a map other than a
    /// vehicle is open, so only vehicle contents, or the grid with no map set, are weighed.
    /// </summary>
    public float GetAllItemsUseWeight()
    {
        if (exploreMap != null && exploreMap.mapData.type != Map.Type.CanUseMove)
        {
            return 0;
        }
        float weightTotal = 0;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].resourceObj)
            {
                weightTotal += items[i].resourceObj.GetComponent<BaseObject>().Weight * float.Parse(items[i].countTxt.text);
            }
        }
        return weightTotal;
    }
}
