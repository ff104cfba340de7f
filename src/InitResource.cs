/*
 * Holds an inspector-set list of resource prefabs, each paired with a count.
 */
using System;
using UnityEngine;

public class InitResource : MonoBehaviour
{
    [Serializable]
    public class Data
    {
        public GameObject resourceObj;

        public float count;
    }

    public Data[] dataInitResources;
}
