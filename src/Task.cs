using System;
using UnityEngine;

/// <summary>
/// A task offered at a task place: collect items or kill enemies, for rewards.
/// </summary>
public class Task : MonoBehaviour
{
    public enum Type
    {
        Collect = 1,
        Kill = 2,
    }

    [Serializable]
    public class Target
    {
        [Tooltip("收集的物品或击杀的敌人")] public GameObject TargetObj;
        public float TargetCount;
    }

    [Serializable]
    public class Reward
    {
        public GameObject RewardObj;
        public float RewardCount;
    }

    [Serializable]
    public class Data
    {
        public string Name;
        public string NameCN;
        public string Describe;
        public string DescribeCN;
        public Task.Type type = Task.Type.Collect;
        public Target[] Targets;
        public Reward[] Rewards;
    }

    public Data taskData;
}
