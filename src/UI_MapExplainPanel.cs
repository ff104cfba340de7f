/*
 * Shows a chosen map point's name and travel time, then, on button clicks, sends the survivor
 * there or enters the map. Both actions first ask people.IsCanOperation and do nothing when it is
 * false. Entering needs the survivor within arriveDistance of the point and no remaining cooling
 * time; otherwise a tip says what is missing. The chosen map is kept from OnOpenMapExplainPanel
 * for the later clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

/// <summary>
/// A clicked map point: its name and travel time, go there, or enter it once the survivor stands
/// there.
/// </summary>
public class UI_MapExplainPanel : MonoBehaviour
{
    public Text mapNameTxt;
    public Text moveTimeTxt;
    public Text tipTxt;
    public GameObject targetFlagObj;
    [Tooltip("到达判定距离")]
    public float arriveDistance = 1;

    private Map selectMap;

    public void OnOpenMapExplainPanel(Map map)
    {
        selectMap = map;
        gameObject.SetActive(true);
        // Clears any tip left from the last map shown.
        tipTxt.text = string.Empty;
        // ToFormatTime treats the travel time as seconds.
        string moveTime = TimeController.Instance.ToFormatTime(CareerController.Instance.people.MoveArrivalUseTime(map.transform.position));
        if (LocalizationManager.instance.IsChinese())
        {
            mapNameTxt.text = map.mapData.NameCN;
            moveTimeTxt.text = "路程时间:" + moveTime;
        }
        else
        {
            mapNameTxt.text = map.mapData.Name;
            moveTimeTxt.text = "Travel time:" + moveTime;
        }
    }

    public void OnGoClick()
    {
        People people = CareerController.Instance.people;
        if (people.IsCanOperation())
        {
            targetFlagObj.SetActive(true);
            // The flag stays at the destination until HideTargetFlag hides it.
            targetFlagObj.transform.position = selectMap.transform.position;
            people.MoveToMap(selectMap.transform.position);
            OnCloseClick();
        }
    }

    public void OnEnterClick()
    {
        People people = CareerController.Instance.people;
        bool isChinese = LocalizationManager.instance.IsChinese();
        if (!people.IsCanOperation())
        {
            return;
        }
        // Distance is measured in a straight line in world units: with arriveDistance 1, a
        // survivor 1.5 away only gets the tip.
        if (Vector3.Distance(people.transform.position, selectMap.transform.position) > arriveDistance)
        {
            tipTxt.text = isChinese ? "请先到达这里" : "Go there first";
        }
        else if (selectMap.GetCoolingTime() > 0)
        {
            string coolingTime = TimeController.Instance.ToFormatTime(selectMap.GetCoolingTime());
            tipTxt.text = isChinese ? "这里还需要" + coolingTime + "才能再次进入" : "Come back in " + coolingTime;
        }
        else
        {
            OnCloseClick();
            selectMap.EnterMap();
        }
    }

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    public void HideTargetFlag()
    {
        targetFlagObj.SetActive(false);
    }
}
