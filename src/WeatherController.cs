using UnityEngine;

/// <summary>
/// The temperature at the game clock's hour: warm by day, cold at night.
/// </summary>
public class WeatherController : SingletonMonoBehaviour<WeatherController>
{
    [Tooltip("白天温度")] public float dayTemperature = 22;
    [Tooltip("夜晚温度")] public float nightTemperature = 8;

    public float timeTemperature
    {
        get { return TimeController.Instance.IsDaylight() ? dayTemperature : nightTemperature; }
    }
}
