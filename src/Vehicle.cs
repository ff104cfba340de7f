using System;
using UnityEngine;

/// <summary>
/// A car on the map: its fuel, speed, load and storage slots.
/// </summary>
public class Vehicle : MonoBehaviour
{
    [Serializable]
    public class Data
    {
        [Tooltip("使用的燃料")] public GameObject GasObj;
        [Tooltip("每步燃料消耗")] public float FuelConsumption = 0.25f;
        [Tooltip("移动速度")] public float MoveSpeed = 20;
        [Tooltip("负重")] public float Weight = 200;
        [Tooltip("储物格子")] public int GridCount = 8;
    }

    public Data vehicleData;

    /// <summary>
    /// The car stays where the survivor got out.
    /// </summary>
    public void OutFromVehicl()
    {
        transform.position = CareerController.Instance.people.transform.position;
    }

    public float GetSaveAllItemsWeight()
    {
        float weight = 0;
        string[] itemsData = DataManager.Instance.GetWarehouseItemData(GetComponent<Map>().mapData.MapID);
        for (int i = 0; i < itemsData.Length; i++)
        {
            if (itemsData[i] != string.Empty)
            {
                string[] data = itemsData[i].Split('|');
                weight += DataManager.Instance.GetResourceObj(data[0]).GetComponent<BaseObject>().Weight * float.Parse(data[1]);
            }
        }
        return weight;
    }
}
