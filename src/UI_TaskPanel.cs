/*
 * Lists tasks as rows in a vertical grid, either the tasks of one map or a keyed set of tasks held
 * by TaskController. Both openers show the panel, scroll to the top, size the grid content for the
 * number of tasks, set the title and spawn one UI_TaskItem per task. OnLevelMapClick destroys the
 * rows and hides the panel. ResetAllTaskState lets a row refresh the buttons of every row after a
 * submit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DRADELIX;

public class UI_TaskPanel : MonoBehaviour
{
    public Text mapNameTxt;
    public RectTransform itemsGridTF;
    public GridLayoutGroup itemsGridLayout;
    public GameObject itemPrefab;

    public GameObject levelBtnObj;
    public GameObject closeBtnObj;
    public ScrollRect taskwScroll;

    private Map exploreMap;
    private bool isChinese;

    public void OnLevelMapClick() {
        exploreMap = null;
        // Destroy takes effect at the end of the frame, so childCount and GetChild stay stable
        // while this loop runs.
        for (int i = 0; i < itemsGridTF.childCount; i++)
        {
            Destroy(itemsGridTF.GetChild(i).gameObject);
        }
        gameObject.SetActive(false);
        UI_GameCanvas.controller.TopPanel.ResetTopColorInit();
    }

    public void OnTaskOpenClick() {
        // Opens the list form with the tasks in TaskController's dictionary.
        OpenTaskPanel(TaskController.Instance.tasksDictionay);
    }

    /// <summary>
    /// Map form: shows the level button instead of close, and builds rows with the map so they get
    /// working receive and submit buttons.
    /// </summary>
    public void OpenTaskPanel(Map map) {
        gameObject.SetActive(true);
        // Vector2.one puts the scroll view at its top-left.
        taskwScroll.normalizedPosition = Vector2.one;
        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();
        levelBtnObj.SetActive(true);
        closeBtnObj.SetActive(false);
        exploreMap = map;
        isChinese = LocalizationManager.instance.IsChinese();

        // Cells are stretched to the full grid width. The content height is the rows plus the gaps
        // between them: cell height 100, spacing 10 and 5 tasks give 100*5 + 10*4 = 540.
        itemsGridLayout.cellSize = new Vector2(itemsGridTF.rect.width, itemsGridLayout.cellSize.y);
        itemsGridTF.sizeDelta = new Vector2(itemsGridTF.sizeDelta.x, itemsGridLayout.cellSize.y * map.mapData.Tasks.Length+itemsGridLayout.spacing.y*(map.mapData.Tasks.Length-1));
        if (isChinese)
        {
            mapNameTxt.text = map.mapData.NameCN;
        }
        else
        {
            mapNameTxt.text = map.mapData.Name;
        }
        Task[] tasks = map.mapData.Tasks;
        for (int i = 0; i < tasks.Length; i++)
        {
            GameObject itemObj = Instantiate(itemPrefab);
            itemObj.transform.SetParent(itemsGridTF);
            itemObj.transform.localScale = Vector3.one;
            UI_TaskItem taskItem = itemObj.GetComponent<UI_TaskItem>();
            taskItem.SetTaskItem(map, tasks[i]);
        }

    }

    /// <summary>
    /// Each child is expected to carry a UI_TaskItem, as every row spawned from itemPrefab does.
    /// </summary>
    public void ResetAllTaskState() {
        for (int i = 0; i < itemsGridTF.childCount; i++)
        {

            itemsGridTF.GetChild(i).GetComponent<UI_TaskItem>().RestTaskBtn();
        }
    }

    /// <summary>
    /// List form: a close button instead of the level button, a fixed title, and rows built without
    /// a map, so those rows show no buttons.
    /// </summary>
    public void OpenTaskPanel(Dictionary<string,Task> showTasks)
    {
        gameObject.SetActive(true);
        taskwScroll.normalizedPosition = Vector2.one;
        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();
        levelBtnObj.SetActive(false);
        closeBtnObj.SetActive(true);
        isChinese = LocalizationManager.instance.IsChinese();
        
        itemsGridLayout.cellSize = new Vector2(itemsGridTF.rect.width, itemsGridLayout.cellSize.y);
        itemsGridTF.sizeDelta = new Vector2(itemsGridTF.sizeDelta.x, itemsGridLayout.cellSize.y * showTasks.Count + itemsGridLayout.spacing.y * (showTasks.Count- 1));
        if (isChinese)
        {
            mapNameTxt.text = "任务列表";
        }
        else
        {
            mapNameTxt.text = "Task List";
        }
       
        foreach (var taskKey  in showTasks.Keys)
        {
            GameObject itemObj = Instantiate(itemPrefab);
            itemObj.transform.SetParent(itemsGridTF);
            itemObj.transform.localScale = Vector3.one;
            UI_TaskItem taskItem = itemObj.GetComponent<UI_TaskItem>();
            taskItem.SetTaskItem4ReceiveTaskList(taskKey, showTasks[taskKey]);
        }
    }

}
