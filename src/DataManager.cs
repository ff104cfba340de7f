/*
 * Persists the game in PlayerPrefs under fixed keys: survivor stats and positions as floats, the
 * additional status as an int, and each slot panel as one string of slot entries joined by ';'.
 * Most getters fall back to the value the scene already holds when a key is absent, so reading
 * before any save returns the current state. SaveGameData writes the survivor, map and panel keys
 * together. Warehouses and the vehicle in use are written by their own methods, keyed by map ID.
 */
using UnityEngine;

/// <summary>
/// Saves and loads the game through PlayerPrefs: the survivor's state and position, the map's
/// scroll, the backpack and equipment slots, the car in use and each warehouse's level and slots.
/// </summary>
public class DataManager : SingletonMonoBehaviour<DataManager>
{
    [Tooltip("所有物品预制体，按ID读档")]
    public GameObject[] resourceObjs;
    [Tooltip("所有载具")]
    public Vehicle[] vehicles;

    public bool IsHaveGameData()
    {
        // SaveGameData writes HP together with the other survivor keys, so its presence stands for
        // a full save.
        return PlayerPrefs.HasKey("HP");
    }

    public GameObject GetResourceObj(string id)
    {
        // The search is linear over BaseObject.ID, and the first matching prefab is returned. An
        // unknown ID gives null.
        for (int i = 0; i < resourceObjs.Length; i++)
        {
            if (resourceObjs[i].GetComponent<BaseObject>().ID == id)
            {
                return resourceObjs[i];
            }
        }
        return null;
    }

    public Vector3 GetMapPosition()
    {
        Vector3 position = UI_GameCanvas.controller.GetMapMove();
        // Only X and Y are saved for the map, so Z comes back as 0.
        return new Vector3(PlayerPrefs.GetFloat("MapPositionX", position.x), PlayerPrefs.GetFloat("MapPositionY", position.y), 0);
    }

    public Vector3 GetPlayerPosition()
    {
        Vector3 position = CareerController.Instance.people.transform.localPosition;
        return new Vector3(PlayerPrefs.GetFloat("PlayerPositionX", position.x), PlayerPrefs.GetFloat("PlayerPositionY", position.y), PlayerPrefs.GetFloat("PlayerPositionZ", position.z));
    }

    public float GetHP()
    {
        return PlayerPrefs.GetFloat("HP", CareerController.Instance.people.peopleData.HP);
    }

    public float GetSatiety()
    {
        return PlayerPrefs.GetFloat("Satiety", CareerController.Instance.people.peopleData.Satiety);
    }

    public float GetThirsty()
    {
        return PlayerPrefs.GetFloat("Thirsty", CareerController.Instance.people.peopleData.Thirsty);
    }

    public float GetFatigue()
    {
        // Unlike the other stats, fatigue falls back to 0 rather than to the survivor's configured
        // value.
        return PlayerPrefs.GetFloat("Fatigue", 0);
    }

    public People.AdditionalStatus GetAdditionalStateus()
    {
        // The enum is stored as its int value, so renumbering People.AdditionalStatus changes what
        // existing saves mean.
        return (People.AdditionalStatus)PlayerPrefs.GetInt("AdditionalStatus", 0);
    }

    public Vehicle GetUseVehicle()
    {
        string mapId = PlayerPrefs.GetString("UseVehicle");
        for (int i = 0; i < vehicles.Length; i++)
        {
            // An empty saved ID, which is also what GetString returns when the key is missing,
            // matches no vehicle, so null means none in use.
            if (mapId != string.Empty && vehicles[i].GetComponent<Map>().mapData.MapID == mapId)
            {
                return vehicles[i];
            }
        }
        return null;
    }

    public void SaveUseVehicle(string mapId)
    {
        PlayerPrefs.SetString("UseVehicle", mapId);
    }

    public void SaveGameData()
    {
        People people = CareerController.Instance.people;
        Vector3 mapPosition = UI_GameCanvas.controller.GetMapMove();
        PlayerPrefs.SetFloat("MapPositionX", mapPosition.x);
        PlayerPrefs.SetFloat("MapPositionY", mapPosition.y);
        PlayerPrefs.SetFloat("PlayerPositionX", people.transform.localPosition.x);
        PlayerPrefs.SetFloat("PlayerPositionY", people.transform.localPosition.y);
        PlayerPrefs.SetFloat("PlayerPositionZ", people.transform.localPosition.z);
        PlayerPrefs.SetFloat("HP", people.HP);
        PlayerPrefs.SetFloat("Satiety", people.satiety);
        PlayerPrefs.SetFloat("Thirsty", people.thirsty);
        PlayerPrefs.SetFloat("Fatigue", people.fatigue);
        PlayerPrefs.SetInt("AdditionalStatus", (int)people.additionalStatus);
        // Slots are saved in panel order and loaded back by index, so a panel's slot order must be
        // the same at save and at load.
        PlayerPrefs.SetString("Backpack", joinItemData(UI_GameCanvas.controller.BackpackPanel.items));
        PlayerPrefs.SetString("Equipment", joinItemData(UI_GameCanvas.controller.EquipmentPanel.GetAllItems()));
        // Flushes the keys to storage. The warehouse and vehicle save methods here do not call
        // Save themselves.
        PlayerPrefs.Save();
    }

    public string[] GetBackpackItemData()
    {
        return splitItemData("Backpack");
    }

    public string[] GetEquipmentItemData()
    {
        return splitItemData("Equipment");
    }

    public void DeleteAllData()
    {
        // Clears every key, including warehouses and the vehicle in use, so IsHaveGameData turns
        // false.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// -1 until the warehouse is first built.
    /// </summary>
    public int GetWarehouseLevel(string mapId)
    {
        return PlayerPrefs.GetInt("WarehouseLevel" + mapId, -1);
    }

    public void SaveWarehouseLevel(string mapId, int level)
    {
        PlayerPrefs.SetInt("WarehouseLevel" + mapId, level);
    }

    /// <summary>
    /// One string a slot; none when the warehouse was never saved.
    /// </summary>
    public string[] GetWarehouseItemData(string mapId)
    {
        return splitItemData("Warehouse" + mapId);
    }

    public void SaveWarehouseData(string mapId, Item[] items)
    {
        PlayerPrefs.SetString("Warehouse" + mapId, joinItemData(items));
    }

    private string joinItemData(Item[] items)
    {
        string[] itemsData = new string[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            itemsData[i] = items[i].GetItemData();
        }
        // Empty slots keep their place as empty entries. For example, the slots "A|3|1", empty and
        // "B|1|0.5" join to "A|3|1;;B|1|0.5".
        return string.Join(";", itemsData);
    }

    private string[] splitItemData(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return new string[0];
        }
        // An empty slot comes back as an empty string. An array with no items was joined to an
        // empty string, so it splits into one empty entry, not zero.
        return PlayerPrefs.GetString(key).Split(';');
    }
}
