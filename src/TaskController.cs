/*
 * Keeps the received tasks, keyed by map ID and task name, and one running tally of kills by enemy
 * name. Receiving a task copies the current tally, so a Kill task counts only the kills made
 * afterwards, as the live tally minus that snapshot. Collect tasks check the backpack instead, and
 * their targets are taken on submit. Submitting removes the task and opens the reward and backpack
 * panels.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The received tasks and the kills counted for them.
/// </summary>
public class TaskController : SingletonMonoBehaviour<TaskController>
{
    public Dictionary<string, Task> tasksDictionay = new Dictionary<string, Task>();

    private Dictionary<string, int> killCounts = new Dictionary<string, int>();
    private Dictionary<string, Dictionary<string, int>> receiveKillCounts = new Dictionary<string, Dictionary<string, int>>();

    private string getTaskKey(Map map, Task task)
    {
        // For example, map "M1" and task "Hunt" give "M1:Hunt". The same task at two places is
        // tracked twice, and two tasks sharing a name at one place share one key.
        return map.mapData.MapID + ":" + task.taskData.Name;
    }

    private static int getKillCount(Dictionary<string, int> counts, string enemyName)
    {
        int count;
        return counts.TryGetValue(enemyName, out count) ? count : 0;
    }

    public void AddKillCount(string enemyName)
    {
        // A name seen for the first time starts from 0, so its first kill stores 1.
        killCounts[enemyName] = getKillCount(killCounts, enemyName) + 1;
    }

    public void ReceiveTask(Map map, Task task)
    {
        string key = getTaskKey(map, task);
        // Receiving the same task again overwrites it and takes a new snapshot, which restarts a
        // Kill task's progress.
        tasksDictionay[key] = task;
        // This is a copy, so later kills change only killCounts and the snapshot stays fixed.
        receiveKillCounts[key] = new Dictionary<string, int>(killCounts);
    }

    public bool CheckTaskReceive(Map map, Task task)
    {
        return tasksDictionay.ContainsKey(getTaskKey(map, task));
    }

    /// <summary>
    /// Collect: the backpack holds every target's count. Kill: that many of each target were
    /// killed since the task was received.
    /// </summary>
    public bool IsCanFinishTask(Map map, Task task)
    {
        string key = getTaskKey(map, task);
        if (!tasksDictionay.ContainsKey(key))
        {
            return false;
        }
        for (int i = 0; i < task.taskData.Targets.Length; i++)
        {
            Task.Target target = task.taskData.Targets[i];
            if (task.taskData.type == Task.Type.Collect)
            {
                if (UI_GameCanvas.controller.BackpackPanel.GetItemsRescoureCount(target.TargetObj.GetComponent<BaseObject>().ID) < target.TargetCount)
                {
                    return false;
                }
            }
            else
            {
                string enemyName = target.TargetObj.GetComponent<Enemy>().enemyData.Name;
                // For example, 3 wolves killed before receiving and 8 now gives 5, which meets a
                // target of 5.
                if (getKillCount(killCounts, enemyName) - getKillCount(receiveKillCounts[key], enemyName) < target.TargetCount)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void SubmitTask(Map map, Task task)
    {
        // The check is run again so that an unmet task consumes no items and pays no reward.
        if (!IsCanFinishTask(map, task))
        {
            return;
        }
        if (task.taskData.type == Task.Type.Collect)
        {
            for (int i = 0; i < task.taskData.Targets.Length; i++)
            {
                // Passing true takes the counted items from the backpack. Kill tasks take nothing.
                UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(task.taskData.Targets[i].TargetObj.GetComponent<BaseObject>().ID, task.taskData.Targets[i].TargetCount, true);
            }
        }
        string key = getTaskKey(map, task);
        tasksDictionay.Remove(key);
        // Both entries are removed, so the task can later be received again from a fresh snapshot.
        receiveKillCounts.Remove(key);
        UI_GameCanvas.controller.ToBeFoundPanel.ShowTaskAwardResources(map, task);
        UI_GameCanvas.controller.OnOpenBlackPanel();
        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel();
    }
}
