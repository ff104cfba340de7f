/*
 * Counts game minutes from startHour, adding scaled frame time times minutesPerSecond each frame,
 * and writes the day and HH:MM to the top panel's time text in Chinese or English. IsDaylight
 * compares the hour within the day to the day bounds, and ToFormatTime shows seconds as mm:ss.
 */
using UnityEngine;
using DRADELIX;

/// <summary>
/// The game clock: game minutes pass with scaled time and are shown on the top panel.
/// </summary>
public class TimeController : SingletonMonoBehaviour<TimeController>
{
    [Tooltip("开始时间（时）")] public float startHour = 8;
    [Tooltip("每秒经过的游戏分钟")] public float minutesPerSecond = 1;
    [Tooltip("白天开始（时）")] public float dayStartHour = 6;
    [Tooltip("白天结束（时）")] public float dayEndHour = 18;

    private float gameMinutes;

    protected override void Awake()
    {
        base.Awake();
        gameMinutes = startHour * 60;
    }

    void Update()
    {
        gameMinutes += Time.deltaTime * minutesPerSecond;
        // A day is 1440 minutes: 1530 minutes give day 2 at 01:30.
        int day = (int)(gameMinutes / 1440) + 1;
        int minutes = (int)(gameMinutes % 1440);
        if (LocalizationManager.instance.IsChinese())
        {
            UI_GameCanvas.controller.TopPanel.timeTxt.text = "第" + day + "天 " + string.Format("{0:00}:{1:00}", minutes / 60, minutes % 60);
        }
        else
        {
            UI_GameCanvas.controller.TopPanel.timeTxt.text = "Day " + day + " " + string.Format("{0:00}:{1:00}", minutes / 60, minutes % 60);
        }
    }

    public float GetHour()
    {
        return (gameMinutes % 1440) / 60;
    }

    public bool IsDaylight()
    {
        // Day includes dayStartHour but not dayEndHour, so 18:00 already counts as night.
        return GetHour() >= dayStartHour && GetHour() < dayEndHour;
    }

    /// <summary>
    /// Seconds as mm:ss; anything under a second shows 00:00.
    /// </summary>
    public string ToFormatTime(float seconds)
    {
        int total = seconds > 0 ? (int)seconds : 0;
        return string.Format("{0:00}:{1:00}", total / 60, total % 60);
    }
}
