/*
 * Fills one task row: name, description, a comma-joined target line and a reward line in Chinese
 * or English, plus the receive and submit buttons. SetTaskItem stores the task and, when a map is
 * given, asks TaskController for the task's state to decide which button shows and what its click
 * does. Without a map both buttons stay hidden. Clicks go back through TaskController and then
 * refresh the buttons, so the row follows the task from not received, to received, to submitted.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DRADELIX;

public class UI_TaskItem : MonoBehaviour
{
    public Text taskNameTxt;
     public Text taskDescribeTxt;
    public Text taskTargetTxt;
    public Text taskAwardTxt;

    public GameObject receiveTaskBtnObj;
    public GameObject submitTaskBtnObj;
    public Text taskSubmitTxt;

    public GameObject targetObjEN;
    public GameObject targetObjCN;

    /// <summary>
    /// Map passed to SetTaskItem and reused by the click handlers and RestTaskBtn; it stays unset
    /// for rows built without a map.
    /// </summary>
    private Map explortMap;
    private Task currentTask;

    /// <summary>
    /// Builds the row with no map, so both buttons are hidden and the row only displays the task.
    /// </summary>
    public void SetTaskItem4ReceiveTaskList(string sumbitMap,Task task) {
        SetTaskItem(null,task);
    }
    public void SetTaskItem(Map map, Task task) {
        // Kept so RestTaskBtn can recompute the buttons later without being given the task again.
        currentTask =task;
        if (map != null)
        {

            explortMap = map;
            resetTakeBts(map, task);
        }
        else
        {
            receiveTaskBtnObj.SetActive(false);
            submitTaskBtnObj.SetActive(false);
        }

        // Only one of the two target objects is shown, matching the current language.
        if (LocalizationManager.instance.IsChinese())
        {
            targetObjEN.SetActive(false);
            targetObjCN.SetActive(true);
        }
        else {
            targetObjEN.SetActive(true);
            targetObjCN.SetActive(false);
        }

        if (LocalizationManager.instance.IsChinese())
        {
            taskNameTxt.text = task.taskData.NameCN;
            taskDescribeTxt.text = task.taskData.DescribeCN;
            string target = string.Empty;
            // Collect targets take their name from the BaseObject on the target prefab, and Kill
            // targets take it from the Enemy's data. Any other task type leaves the target line
            // empty.
            switch (task.taskData.type) {
                case Task.Type.Collect:
                    {
                        for (int i = 0; i < task.taskData.Targets.Length; i++)
                        {
                            target += task.taskData.Targets[i].TargetObj.GetComponent<BaseObject>().NameCN + "x" + task.taskData.Targets[i].TargetCount + ",";
                        }
                    }
                    break;
                case Task.Type.Kill:
                    {
                        for (int i = 0; i < task.taskData.Targets.Length; i++)
                        {
                            target += task.taskData.Targets[i].TargetObj.GetComponent<Enemy>().enemyData.NameCN + "x" + task.taskData.Targets[i].TargetCount + ",";
                        }
                    }
                    break;
            }
            // Each entry is written as name, "x", count and a comma, and the last comma is
            // trimmed: targets Wood 3 and Stone 2 give "Woodx3,Stonex2".
            taskTargetTxt.text = target.TrimEnd(',');

            string award = string.Empty;
            // Rewards always read the name from BaseObject, whatever the task type.
            for (int i = 0; i < task.taskData.Rewards.Length; i++)
            {
                award += task.taskData.Rewards[i].RewardObj.GetComponent<BaseObject>().NameCN + "x" + task.taskData.Rewards[i].RewardCount + ",";
            }
            taskAwardTxt.text = award.TrimEnd(',');
        }
        else {
            // Same steps as the Chinese branch, using the English name fields.
            taskNameTxt.text = task.taskData.Name;
             taskDescribeTxt.text = task.taskData.Describe;
            string target = string.Empty;
            switch (task.taskData.type)
            {
                case Task.Type.Collect:
                    {
                        for (int i = 0; i < task.taskData.Targets.Length; i++)
                        {
                            target += task.taskData.Targets[i].TargetObj.GetComponent<BaseObject>().NameEN + "x" + task.taskData.Targets[i].TargetCount + ",";
                        }
                    }
                    break;
                case Task.Type.Kill:
                    {
                        for (int i = 0; i < task.taskData.Targets.Length; i++)
                        {
                            target += task.taskData.Targets[i].TargetObj.GetComponent<Enemy>().enemyData.Name + "x" + task.taskData.Targets[i].TargetCount + ",";
                        }
                    }
                    break;
            }
            taskTargetTxt.text = target.TrimEnd(',');

            string award = string.Empty;
            for (int i = 0; i < task.taskData.Rewards.Length; i++)
            {
                award += task.taskData.Rewards[i].RewardObj.GetComponent<BaseObject>().NameEN + "x" + task.taskData.Rewards[i].RewardCount + ",";
            }
            taskAwardTxt.text = award.TrimEnd(',');
        }
        
    }

    /// <summary>
    /// Registers the task as received for the stored map, then recomputes the buttons so this row
    /// switches from receive to submit.
    /// </summary>
    public void OnReceiveTaskClick(Task task) {
        Debug.Log("领取：" + task.taskData.NameCN);
        TaskController.Instance.ReceiveTask(explortMap,task);
        resetTakeBts(explortMap, task);
    }

    /// <summary>
    /// After submitting, every row in the task panel is refreshed through ResetAllTaskState, not
    /// just this one.
    /// </summary>
    public void OnSubmitTaskClick(Task task) {
        Debug.Log("提交："+task.taskData.NameCN);
        TaskController.Instance.SubmitTask(explortMap, task);
        UI_GameCanvas.controller.TaskPanel.ResetAllTaskState();
        Debug.Log("Submit Task Success!");
    }

    public void RestTaskBtn() {
        resetTakeBts(explortMap, currentTask);
    }

    /// <summary>
    /// Picks the button state from TaskController. A received, finishable task gets an enabled
    /// submit button, a received but unfinished task gets a disabled one, and a task not yet
    /// received gets the receive button. Listeners are cleared before each AddListener because the
    /// same row can be reset many times, and each reset would otherwise add another handler, so one
    /// click would run several times.
    /// </summary>
    private void resetTakeBts(Map map, Task task)
    {
        if (TaskController.Instance.CheckTaskReceive(map, task))
        {
            receiveTaskBtnObj.SetActive(false);
            submitTaskBtnObj.SetActive(true);
            
            if (TaskController.Instance.IsCanFinishTask(map, task))
            {
                submitTaskBtnObj.GetComponent<Button>().interactable = true;
                submitTaskBtnObj.GetComponent<Button>().onClick.RemoveAllListeners();
                submitTaskBtnObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnSubmitTaskClick(task);
                    Debug.Log("任务已领取，已完成");
                });
            }
            else
            {
                submitTaskBtnObj.GetComponent<Button>().interactable = false;
                Debug.Log("任务已领取，未完成");
            }
   
        }
        else
        {
            submitTaskBtnObj.SetActive(false);
            receiveTaskBtnObj.SetActive(true);
            receiveTaskBtnObj.GetComponent<Button>().onClick.RemoveAllListeners();
            receiveTaskBtnObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnReceiveTaskClick(task);
            });
            Debug.Log("未领取任务");
        }
    }
}
