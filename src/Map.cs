/*
 * Entering a place branches on its type. Normal and Hide start a timed exploration, and the other
 * types open their matching canvas panels. Exploration is a coroutine that rolls enemies and
 * findings every TriggerInterval seconds into triggerEnemys and triggerFindresources. It ends by
 * time, by escape or by death, and all three paths go through stopExplore, which destroys spawned
 * enemies, releases the survivor and starts the cooldown. exploreResult is true only after an
 * ending by time or by escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place on the world map; entering it opens what its type names. Normal and Hide places are
/// explored: findings and enemies are rolled while the explore time runs.
/// </summary>
public class Map : MonoBehaviour
{
    public enum Type
    {
        Task,
        Plant,
        Supply,
        IAP,
        CanUse,
        CanUseMove,
        Market,
        Normal,
        Hide,
    }

    [Serializable]
    public class ResourcesToBeFound
    {
        public GameObject resourceObj;
        public float count;
        /// <summary>
        /// This is compared with &lt;= against a roll in [0, 1], so 1 finds on every trigger.
        /// </summary>
        [Range(0, 1)] public float probability;
    }

    [Serializable]
    public class Data
    {
        [Header("Base")]
        public string MapID;
        public string Name;
        public string NameCN;
        public Map.Type type = Map.Type.Normal;

        [Header("Explore")]
        [Range(0, 10)][Tooltip("危险等级")] public int DangerousLevel;
        [Tooltip("探索时间")] public float ExploreSpentTime = 30;
        [Tooltip("事件间隔")] public float TriggerInterval = 3;
        [Tooltip("冷却时间")] public float CoolingTime = 120;
        [Tooltip("可能遇到的敌人")] public Enemy[] Enemys;
        [Tooltip("可找到的资源/商人的货物")] public ResourcesToBeFound[] ResourcesToBeFounds;

        [Header("Task")]
        public Task[] Tasks;
    }

    public Data mapData;

    [HideInInspector]
    public List<ResourcesToBeFound> triggerFindresources = new List<ResourcesToBeFound>();
    [HideInInspector]
    public List<Enemy> triggerEnemys = new List<Enemy>();
    [HideInInspector]
    public bool exploreResult;

    /// <summary>
    /// Holds the Time.time at which the cooldown ends. It is 0 before the first cooldown, so a
    /// fresh place can be entered at once.
    /// </summary>
    private float coolingEndTime;
    /// <summary>
    /// Kept so that stopExplore can halt the loop early.
    /// </summary>
    private Coroutine exploreCoroutine;

    public void OnMapClick()
    {
        UI_GameCanvas.controller.MapExplainPanel.OnOpenMapExplainPanel(this);
    }

    public void EnterMap()
    {
        UI_GameCanvas canvas = UI_GameCanvas.controller;
        switch (mapData.type)
        {
            case Type.Normal:
            case Type.Hide:
                startExplore();
                break;
            case Type.Market:
                canvas.ToBeFoundPanel.ShowMarketResources(this);
                canvas.OnOpenBlackPanel();
                canvas.BackpackPanel.OnOpenBackpackPanel();
                break;
            case Type.Task:
                canvas.TaskPanel.OpenTaskPanel(this);
                break;
            case Type.IAP:
                canvas.IAPPanel.OnShowIAPPanel(this);
                break;
            case Type.Supply:
                canvas.SupplyPanel.OnShowSupplyPanel(this);
                break;
            case Type.Plant:
                // A field gives its plate's harvest and starts its cooldown at once, without
                // exploring.
                canvas.ToBeFoundPanel.ShowPlateAwardResources(this, GetComponent<PlateController>().plate);
                canvas.OnOpenBlackPanel();
                canvas.BackpackPanel.OnOpenBackpackPanel();
                StartCoolingMap();
                break;
            case Type.CanUse:
                canvas.ToBeFoundPanel.ShowDepositResources(this);
                canvas.BackpackPanel.OnOpenBackpackPanel();
                break;
            case Type.CanUseMove:
                // When EnterVehicle returns false, no panel opens and the vehicle state is left
                // alone.
                if (CareerController.Instance.people.EnterVehicle(GetComponent<Vehicle>()))
                {
                    canvas.ResetVehivleState(true);
                    canvas.ToBeFoundPanel.ShowDepositResources(this);
                    canvas.BackpackPanel.OnOpenBackpackPanel();
                }
                break;
        }
    }

    public void StartCoolingMap()
    {
        // For example, starting at Time.time 50 with CoolingTime 120, GetCoolingTime reports 70 at
        // time 100 and 0 from time 170 on.
        coolingEndTime = Time.time + mapData.CoolingTime;
    }

    /// <summary>
    /// Seconds left before the place can be entered again.
    /// </summary>
    public float GetCoolingTime()
    {
        return Mathf.Max(0, coolingEndTime - Time.time);
    }

    #region Explore
    private void startExplore()
    {
        // The lists stay on the component between runs, so the previous run's results are cleared
        // before the new one.
        triggerFindresources.Clear();
        triggerEnemys.Clear();
        exploreResult = false;
        CareerController.Instance.people.EnterMap(this);
        UI_GameCanvas.controller.ExporePanel.OnOpenExplorePanel(this);
        UI_GameCanvas.controller.ExporePanel.StartExploreDownTime();
        UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.StartEnd, "开始探索" + mapData.NameCN, "Start exploring " + mapData.Name);
        // The coroutine starts last, once the panel and its log are ready for the first event.
        exploreCoroutine = StartCoroutine(IE_explore());
    }

    IEnumerator IE_explore()
    {
        float time = mapData.ExploreSpentTime;
        // ExploreSpentTime 30 with TriggerInterval 3 gives ten events. A time that is not a
        // multiple adds one more: 10 and 3 give four. An interval of 0 or less never lets time
        // reach 0, so only escape or death can end the run.
        while (time > 0)
        {
            // The wait comes first, so nothing is rolled at the moment of entry.
            yield return new WaitForSeconds(mapData.TriggerInterval);
            time -= mapData.TriggerInterval;
            triggerEvent();
        }
        // This is reached only when time runs out, because escape and death stop the coroutine
        // first.
        exploreResult = true;
        stopExplore(UI_ExplorePanel.LogType.StartEnd, "探索结束", "Exploration finished");
    }

    /// <summary>
    /// An enemy is met with a chance of DangerousLevel/10; each resource is found by its
    /// probability and merged with the same item found before.
    /// </summary>
    private void triggerEvent()
    {
        bool isTrigger = false;
        // For example, DangerousLevel 3 spawns an enemy on a roll below 0.3, about three triggers
        // in ten. At most one enemy spawns per trigger, and the roll is skipped when no enemies
        // are listed.
        if (mapData.Enemys.Length > 0 && UnityEngine.Random.Range(0f, 1f) < mapData.DangerousLevel / 10f)
        {
            isTrigger = true;
            // The int overload of Random.Range excludes its max, so each listed enemy can be
            // picked.
            Enemy enemy = Instantiate(mapData.Enemys[UnityEngine.Random.Range(0, mapData.Enemys.Length)]);
            enemy.transform.SetParent(UI_GameCanvas.controller.ExporePanel.mapDistanceTF, false);
            enemy.InitEnemy(UnityEngine.Random.Range(5f, 10f) + CareerController.Instance.people.additionalSightDistance, this, CareerController.Instance.people);
            triggerEnemys.Add(enemy);
            UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.FindEnemy, "遇到敌人：" + enemy.enemyData.NameCN, "Meet enemy:" + enemy.enemyData.Name);
        }
        for (int i = 0; i < mapData.ResourcesToBeFounds.Length; i++)
        {
            ResourcesToBeFound resource = mapData.ResourcesToBeFounds[i];
            if (UnityEngine.Random.Range(0f, 1f) <= resource.probability)
            {
                isTrigger = true;
                // Entries match by prefab reference, so 2 wood found on two triggers becomes one
                // entry of 4.
                ResourcesToBeFound found = triggerFindresources.Find(r => r.resourceObj == resource.resourceObj);
                if (found == null)
                {
                    // A new object is added, so the later += never changes the configured count.
                    triggerFindresources.Add(new ResourcesToBeFound { resourceObj = resource.resourceObj, count = resource.count });
                }
                else
                {
                    found.count += resource.count;
                }
                BaseObject obj = resource.resourceObj.GetComponent<BaseObject>();
                UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.FindResource, "发现：" + obj.NameCN + "x" + resource.count, "Find:" + obj.NameEN + "x" + resource.count);
            }
        }
        if (!isTrigger)
        {
            UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.NoThink, "什么也没有发现", "Found nothing");
        }
    }

    /// <summary>
    /// Escape: the exploration ends at once and the survivor keeps Escape/10 of each finding.
    /// </summary>
    public void ImmediatelyStopExplore()
    {
        float share = CareerController.Instance.people.peopleData.Escape / 10f;
        for (int i = 0; i < triggerFindresources.Count; i++)
        {
            // For example, Escape 4 keeps 0.4 of each finding, so 7 wood becomes floor(2.8) = 2.
            // An entry can fall to 0 and still stay in the list.
            triggerFindresources[i].count = Mathf.FloorToInt(triggerFindresources[i].count * share);
        }
        exploreResult = true;
        stopExplore(UI_ExplorePanel.LogType.StartEnd, "逃跑了", "Escaped");
    }

    /// <summary>
    /// Death while exploring: the findings are lost.
    /// </summary>
    public void ExploreFail()
    {
        triggerFindresources.Clear();
        exploreResult = false;
        stopExplore(UI_ExplorePanel.LogType.Died, "你死了，探索失败", "You died, exploration failed");
    }

    private void stopExplore(UI_ExplorePanel.LogType type, string logCN, string logEN)
    {
        // exploreCoroutine is set in startExplore, so that must have run on this place first.
        StopCoroutine(exploreCoroutine);
        for (int i = 0; i < triggerEnemys.Count; i++)
        {
            Destroy(triggerEnemys[i].gameObject);
        }
        triggerEnemys.Clear();
        CareerController.Instance.people.LeaveMap();
        UI_GameCanvas.controller.ExporePanel.FinishExplore();
        UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(type, logCN, logEN);
        // Every ending starts the cooldown, death included.
        StartCoolingMap();
    }
    #endregion
}
