/*
 * Drives the exploration screen: OnOpenExplorePanel stores the map, resets the buttons, medicine
 * and weapon slots, and starts a coroutine that redraws the event log from triggerEventLogs every
 * half second. Other code feeds that list through AddTiggerEvent, starts the countdown with
 * StartExploreDownTime, and ends it with FinishExplore, which freezes the timer and unlocks the
 * leave button. OnCloseExplorePanel stops every coroutine, empties the log and passes the map to
 * ToBeFoundPanel to show what was found. The display language is read once in Awake and decides
 * both the map name field and which of the two log Text fields is written.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DRADELIX;

public class UI_ExplorePanel : MonoBehaviour
{
    /// <summary>
    /// Formatted, colour-tagged entries in the order they were added; cleared only when the panel
    /// closes, so entries build up over one exploration.
    /// </summary>
    [HideInInspector]
    public List<string> triggerEventLogs = new List<string>();

    /// <summary>
    /// Only one of these two fields is written, depending on isChinese; both are cleared on close.
    /// </summary>
    public Text exploreEventLogTxt;
    public Text exploreEventLogCNTxt;

    [Space(10)]
    public Text exploreMapNameTxt;
    public Button leaveExploreBtn;
    public Button escapeBtn;
    public Text exploreDownTimeTxt;

    [Space(10)]
    public GameObject reduceHPObj;

    [Space(10)]
    [Header("探索时武器选择")]
    public Toggle isPrimaryWeaponToggle;
    public Toggle isSecondWeaponToggle;
    public Toggle isMeleeWeaponToggle;
    public UI_ExploreWeapon primaryWeapon;
    public UI_ExploreWeapon secondWeapon;
    public UI_ExploreWeapon meleeWeapon;

    [Space(10)]
    [Header("药品")]
    public Image medicineShowImage;
    public Text medicineCountTxt;
    private Item medicineItem;

    [Space(10)]
    public Transform mapDistanceTF;

    [Space(10)]
    [Header("Log Color")]
    public LogData[] logDatas;

    private Map exploreMap;

    /// <summary>
    /// Cached once in Awake and not read again afterwards.
    /// </summary>
    private bool isChinese;

    /// <summary>
    /// Handle of the countdown coroutine, kept so FinishExplore can stop just the timer while the
    /// log refresh keeps running.
    /// </summary>
    private Coroutine exploreDownTimeCoroutine;

    [Space(10)]
    [Header("Sound")]
    public AudioSource soundAudio;

    public enum LogType
    {
        Default,
        StartEnd,
        NoThink,
        FindResource,
        FindEnemy,
        Attack,
        BeAttack,
        Died,
        EnemyDied
    }

    [System.Serializable()]
    public class LogData
    {
        public LogType type;
        public Color LogColor;
        public string ColorStr;
    }

    private void Awake()
    {
        isChinese = LocalizationManager.instance.IsChinese();

        for (int i = 0; i < logDatas.Length; i++)
        {
            // Precomputes the hex string so each log entry can be tagged without converting the
            // colour again.
            logDatas[i].ColorStr = ColorToHex(logDatas[i].LogColor);
        }
    }

    public void OnOpenExplorePanel(Map eMap)
    {
        exploreMap = eMap;
        soundAudio.Play();

        gameObject.SetActive(true);

        leaveExploreBtn.interactable = false;

        // Escaping is offered only on maps with a positive danger level; leaving stays disabled
        // until FinishExplore.
        if (eMap.mapData.DangerousLevel > 0)
        {
            escapeBtn.interactable = true;
        }
        else
        {
            escapeBtn.interactable = false;
        }
                
        // The medicine shown here is cached in medicineItem and later used up by
        // OnUseMedicineClick; with no medicine the slot image is hidden and its count is blank.
        medicineItem = UI_GameCanvas.controller.BackpackPanel.GetBloodBagMedicine();
        if (medicineItem != null)
        {
            medicineShowImage.enabled = true;
            medicineShowImage.sprite = medicineItem.showImg.sprite;
            medicineCountTxt.text = medicineItem.countTxt.text;
        }
        else
        {
            medicineShowImage.enabled = false;
            medicineCountTxt.text = string.Empty;
        }
        
        primaryWeapon.SetWeaponShow(UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon);
        secondWeapon.SetWeaponShow(UI_GameCanvas.controller.EquipmentPanel.SecondWeapon);
        meleeWeapon.SetWeaponShow(UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon);
        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();

        // Runs until StopAllCoroutines in OnCloseExplorePanel; FinishExplore does not stop it.
        StartCoroutine(IE_resetExplorePanelInfo());

        showInsertAd();
    }

    /// <summary>
    /// Counts panel openings for the lifetime of this component and is never reset.
    /// </summary>
    private int openCount;

    private void showInsertAd()
    {
        openCount++;
        // Fires on the 5th, 10th, 15th and later multiples of five openings, and opens the pause
        // panel with null texts alongside the ad.
        if (openCount%5==0)
        {
            NativePlugin.ShowInsertAd();
            UI_GameCanvas.controller.ClickPanel.OnOpenPausePanel(null,null);
        }
    }

    public void OnCloseExplorePanel()
    {
        // Stops both the log refresh and any countdown that is still running.
        StopAllCoroutines();

        // Clearing here means the next exploration starts with an empty log.
        triggerEventLogs.Clear();

        exploreEventLogCNTxt.text = string.Empty;
        exploreEventLogTxt.text = string.Empty;

        UI_GameCanvas.controller.ToBeFoundPanel.ShowExploreResources(exploreMap);

        UI_GameCanvas.controller.OnOpenBlackPanel();

        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel();

        UI_GameCanvas.controller.TopPanel.ResetTopColorInit();

        gameObject.SetActive(false);
    }

    public void FinishExplore()
    {
        soundAudio.Stop();

        leaveExploreBtn.interactable = true;
        escapeBtn.interactable = false;

        // Stops the coroutine started by StartExploreDownTime and pins the display to 00:00,
        // whatever time was left.
        StopCoroutine(exploreDownTimeCoroutine);
        this.exploreDownTimeTxt.text = "00:00";

    }

    public void OnEscapeStopExplore()
    {
        exploreMap.ImmediatelyStopExplore();
    }

    IEnumerator IE_resetExplorePanelInfo()
    {
        if (isChinese)
        {
            exploreMapNameTxt.text = exploreMap.mapData.NameCN;
        }
        else
        {
            exploreMapNameTxt.text = exploreMap.mapData.Name;
        }

        // Polls instead of reacting to AddTiggerEvent, so new entries appear within half a second.
        while (true)
        {
            if (isChinese)
            {
                exploreEventLogCNTxt.text = getExploreMapEventLog();
            }
            else
            {
                exploreEventLogTxt.text = getExploreMapEventLog();
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    public void StartExploreDownTime()
    {
        exploreDownTimeCoroutine = StartCoroutine(IE_resetExploreDownTime());
    }

    /// <summary>
    /// Counts ExploreSpentTime down in 0.1-second steps of scaled time, so 3 seconds gives about 30
    /// updates; the text reads 00:00 until the first step.
    /// </summary>
    IEnumerator IE_resetExploreDownTime()
    {
        exploreDownTimeTxt.text = "00:00";

        float time = exploreMap.mapData.ExploreSpentTime;

        while (time > 0)
        {
            yield return new WaitForSeconds(0.1f);
            time -= 0.1f;
            exploreDownTimeTxt.text = TimeController.Instance.ToFormatTime(time);
        }
    }

    /// <summary>
    /// Builds the log newest first by prepending each entry: for [A, B] the first pass gives A plus
    /// a newline, the second puts B and a newline in front of that.
    /// </summary>
    string getExploreMapEventLog()
    {
        string str = string.Empty;
        for (int i = 0; i < triggerEventLogs.Count; i++)
        {
            str = triggerEventLogs[i] + "\n" + str;
        }
        return str;
    }

    public void ShowReduceHP()
    {
        if (!reduceHPObj.activeSelf)
        {
            reduceHPObj.SetActive(true);
        }
        // Each call schedules its own hide 0.4 seconds of scaled time later; hides scheduled
        // earlier are not cancelled.
        Invoke("hideReduceHP", 0.4f);
    }

    void hideReduceHP()
    {
        reduceHPObj.SetActive(false);
    }

    //add log in log records

    public void AddTiggerEvent(LogType type,string logCN,string logEN)
    {
        if (isChinese)
        {
            // Each entry is the TopPanel clock text, a space and the message, wrapped in a
            // rich-text colour tag chosen by log type.
            string s = "<color=#" + getLogColor(type) + ">" + UI_GameCanvas.controller.TopPanel.timeTxt.text + " " + logCN + "</color>";
            triggerEventLogs.Add(s);
        }
        else
        {
            string s = "<color=#" + getLogColor(type) + ">" + UI_GameCanvas.controller.TopPanel.timeTxt.text + " " + logEN + "</color>";
            triggerEventLogs.Add(s);
        }
    }

    string getLogColor(LogType type)
    {
        return logDatas[(int)type].ColorStr;
    }
    

    /// <summary>
    /// Scales each channel from 0..1 to 0..255 and writes RRGGBBAA in upper-case hex; for example
    /// (1, 0.5, 0, 1) becomes FF8000FF, since 0.5 × 255 = 127.5 rounds to 128.
    /// </summary>
    public static string ColorToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255f);
        int g = Mathf.RoundToInt(color.g * 255f);
        int b = Mathf.RoundToInt(color.b * 255f);
        int a = Mathf.RoundToInt(color.a * 255f);
        string hex = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
        return hex;
    }

    public void OnUseMedicineClick()
    {
        if (medicineItem != null)
        {
            // The medicine's effect is applied to the player first, then one unit is removed from
            // the backpack.
            medicineItem.resourceObj.GetComponent<Medicine>().UseMedicine(CareerController.Instance.people);

            float syCount = UI_GameCanvas.controller.BackpackPanel.ReduceCount(medicineItem, 1);
            // When the backpack reports none left, the slot is cleared, so later clicks do nothing
            // until the panel reopens and picks a medicine again.
            if (syCount == 0)
            {
                medicineCountTxt.text = "0";
                medicineShowImage.enabled = false;
                medicineItem = null;
            }
            else
            {
                medicineCountTxt.text = syCount.ToString();
            }
        }
    }
}
