using System;
using UnityEngine;

/// <summary>
/// What a harvest field gives each time it is grown.
/// </summary>
public class PlateController : MonoBehaviour
{
    [Serializable]
    public class HarvestData
    {
        public GameObject HarvestObj;
        public float HarvestCount;
    }

    [Serializable]
    public class Plate
    {
        public string Name;
        public HarvestData Harvest;
    }

    public Plate plate;
}
