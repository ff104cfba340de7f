using UnityEngine;

/// <summary>
/// What every item prefab has: its ID, names, stacking, trade value and weight.
/// </summary>
public class BaseObject : MonoBehaviour
{
    public string ID;
    public string NameCN;
    public string NameEN;
    [Tooltip("是否可叠加")] public bool IsStack;
    [Tooltip("叠加数量")] public float StackCount = 1;
    [Tooltip("价值")] public float Value;
    [HideInInspector] public float tempValue;
    [Tooltip("重量")] public float Weight;
    [Tooltip("复活道具")] public bool IsResurrection;

    public string GetName()
    {
        return DRADELIX.LocalizationManager.instance.IsChinese() ? NameCN : NameEN;
    }
}
