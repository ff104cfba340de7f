using System;
using UnityEngine;

/// <summary>
/// The warehouse's levels: each gives a slot count and needs materials to build.
/// </summary>
public class ExtendHouse : MonoBehaviour
{
    [Serializable]
    public class NeedData
    {
        public GameObject NeedResources;
        public float NeedCount;
    }

    [Serializable]
    public class Data
    {
        [Tooltip("格子数量")] public int GridCount;
        [Tooltip("需要的材料")] public NeedData[] NeedDatas;
    }

    public Data[] extendHouseDatas;

    /// <summary>
    /// True when the backpack holds every material of that level; with consume they are taken.
    /// </summary>
    public bool CheckCanExtendHouse(int level, bool consume)
    {
        NeedData[] needDatas = extendHouseDatas[level].NeedDatas;
        for (int i = 0; i < needDatas.Length; i++)
        {
            if (!UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(needDatas[i].NeedResources.GetComponent<BaseObject>().ID, needDatas[i].NeedCount, false))
            {
                return false;
            }
        }
        for (int i = 0; i < needDatas.Length && consume; i++)
        {
            UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(needDatas[i].NeedResources.GetComponent<BaseObject>().ID, needDatas[i].NeedCount, true);
        }
        return true;
    }

    /// <summary>
    /// 0 before the first build.
    /// </summary>
    public int GetGridCount(string mapId)
    {
        int level = DataManager.Instance.GetWarehouseLevel(mapId);
        return level < 0 ? 0 : extendHouseDatas[level].GridCount;
    }
}
