/*
 * Acts as the shared hub of the game UI: Awake publishes this instance in the static controller
 * field, through which the other panels reach each other and the overlay and prompt objects. It
 * toggles the black overlays, shows short-lived prompts that hide themselves on a timer, and saves
 * and restores the map scroll position. It also keeps the map following the moving player and
 * opens the vehicle storage view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DRADELIX;

public class UI_GameCanvas : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake; any code that reads it before this Awake has run gets null.
    /// </summary>
    public static UI_GameCanvas controller;

    public UI_ExplorePanel ExporePanel;
    public UI_BackpackPanel BackpackPanel;
    public UI_EquipmentPanel EquipmentPanel;
    public UI_TopPanel TopPanel;
    public UI_MapExplainPanel MapExplainPanel;
    public UI_OverPanel OverPanel;
    public UI_CharacterPanel CharacterPanel;
    public UI_ToBeFoundPanel ToBeFoundPanel;
    public UI_BreakUpPanel BreakUpPanel;
    public UI_TaskPanel TaskPanel;
    public UI_WorkPanel WorkPanel;
    public UI_PlatePanel PlatePanel;
    public UI_ClickContinue ClickPanel;
    public UI_SplitPanel SplitPanel;
    public UI_SupplyPanel SupplyPanel;
    public UI_IAPPanel IAPPanel;
    public UI_TeachingPanel TeachingPanel;
    

    [Space(20)]
    public GameObject blackPanel;
    public GameObject blackCtrlPanel;
    public GameObject blackGameCtrlPanel;

    [Space(20)]
    public GameObject noCtrlPrompt;
    public GameObject playerStatePrompt;
    public GameObject noAdsStatePrompt;
    public GameObject useResurrectionPrompt;
    public GameObject noGasPrompt;
    public GameObject brokenPrompt;
    public GameObject IAPFailPrompt;
    public Text brokenPromptTxt;

    [Space(20)]
    public ScrollRect mapMove;
    public RectTransform mapRectTF;

    [Space(20)]
    Coroutine locationCoroutine;
    public GameObject locationBtnObj;
    public GameObject stopLocationBtnObj;
    public Button vehivleBtn;

    [Space(20)]
    public AudioClip runSound;
    public AudioClip vechileSound;

    private void Awake()
    {
        controller = this;
        // Turns off Debug logging for the whole game, so Debug.Log calls anywhere print nothing.
        Debug.logger.logEnabled = false;
    }

    private void Start()
    {
        NativePlugin.ShowBannerAd();
        AudioController.Instance.SetMusicState(false);
    }

    public void OnOpenBlackPanel()
    {
        blackPanel.SetActive(true);
    }

    public void OnCloseBlackPanel()
    {
        blackPanel.SetActive(false);
    }

    public void OnOpenBlackCtrlPanel()
    {
        blackCtrlPanel.SetActive(true);
    }

    public void OnCloseBlackCtrlPanel()
    {
        blackCtrlPanel.SetActive(false);
    }

    public void OnOpenBlackGameCtrlPanel()
    {
        blackGameCtrlPanel.SetActive(true);
    }

    public void OnCloseBlackGameCtrlPanel()
    {
        blackGameCtrlPanel.SetActive(false);
    }

    public void OnOpenNoCtrlPrompt()
    {
        // Because of the activeSelf guard, a repeat request while the prompt is visible neither
        // restarts the timer nor schedules a second hide.
        if (!noCtrlPrompt.activeSelf)
        {
            noCtrlPrompt.SetActive(true);
            // Invoke counts scaled time, so multiplying by timeScale keeps the prompt up about 2
            // real seconds; at a scale of 10 the delay is 20.
            Invoke("HideNoCtrlPrompt", 2 * Time.timeScale);
        }
    }

    public void HideNoCtrlPrompt()
    {
        Debug.Log("关闭---不可以进行复杂操作");
        // Cancelling lets this method be called directly to hide the prompt early, with no pending
        // call firing later.
        this.CancelInvoke("HideNoCtrlPrompt");
        noCtrlPrompt.SetActive(false);
    }

    public void OnShowPlayerStatePrompt()
    {
        playerStatePrompt.SetActive(true);
    }

    public void OnClosePlayerStatePrompt()
    {
        playerStatePrompt.SetActive(false);
    }

    public void OnOpenNoAdsPrompt()
    {
        if (!noAdsStatePrompt.activeSelf)
        {
            noAdsStatePrompt.SetActive(true);
            Invoke("HideNoAdsPrompt", 2 * Time.timeScale);
        }
    }

    public void HideNoAdsPrompt()
    {
        this.CancelInvoke("HideNoAdsPrompt");
        noAdsStatePrompt.SetActive(false);
    }

    public void OnOpenUseResurrectionPrompt()
    {
        if (!useResurrectionPrompt.activeSelf)
        {
            useResurrectionPrompt.SetActive(true);
            Invoke("HideUseResurrectionPrompt", 2 * Time.timeScale);
        }
    }

    public void HideUseResurrectionPrompt()
    {
        this.CancelInvoke("HideUseResurrectionPrompt");
        useResurrectionPrompt.SetActive(false);
    }

    public void OnOpenNoGasPrompt()
    {
        if (!noGasPrompt.activeSelf)
        {
            noGasPrompt.SetActive(true);
            // Unlike most prompts, this delay is a fixed 2 seconds of scaled time, so it gets
            // shorter when the game is sped up.
            Invoke("HideNoGasPrompt",2);
        }
    }

    public void HideNoGasPrompt()
    {
        this.CancelInvoke("HideNoGasPrompt");
        noGasPrompt.SetActive(false);
    }

    public void OnOpenBrokenPrompt(string showPrompt)
    {
        if (!brokenPrompt.activeSelf)
        {
            brokenPrompt.SetActive(true);
            // The text is set only when the prompt opens; a new message that arrives while it is
            // visible is dropped.
            brokenPromptTxt.text = showPrompt;
            Invoke("HideBrokenPrompt", 2 * Time.timeScale);
        }
    }

    public void HideBrokenPrompt()
    {
        this.CancelInvoke("HideBrokenPrompt");
        brokenPrompt.SetActive(false);
    }

    public void OnOpenFailIAPPrompt()
    {
        if (!IAPFailPrompt.activeSelf)
        {
            IAPFailPrompt.SetActive(true);
            Invoke("HideFailIAPPrompt", 2);
        }
    }

    public void HideFailIAPPrompt()
    {
        this.CancelInvoke("HideFailIAPPrompt");
        IAPFailPrompt.SetActive(false);
    }


    /// <summary>
    /// Packs the ScrollRect's normalized horizontal and vertical positions into x and y, with z
    /// unused, so SetMapMove can restore the same view.
    /// </summary>
    public Vector3 GetMapMove()
    {
        return new Vector3(mapMove.horizontalNormalizedPosition, mapMove.verticalNormalizedPosition, 0);
    }

    public void SetMapMove(Vector3 p)
    {
        mapMove.horizontalNormalizedPosition = p.x;
        mapMove.verticalNormalizedPosition = p.y;
    }

    public void OnLocationClick()
    {
        // Shifts the map content by the negative of the player's local position, which moves the
        // player's spot to the content's origin.
        mapRectTF.localPosition = new Vector3(-CareerController.Instance.people.transform.localPosition.x, -CareerController.Instance.people.transform.localPosition.y, 0);
        locationCoroutine = StartCoroutine(IE_location());
    }

    IEnumerator IE_location()
    {
        // Dragging is disabled so the player cannot scroll against the follow; the loop ends when
        // the player stops moving, and then the buttons and dragging are restored.
        mapMove.enabled = false;
        locationBtnObj.SetActive(false);
        stopLocationBtnObj.SetActive(true);
        while (CareerController.Instance.people.isMoveProgress)
        {
            mapRectTF.localPosition = new Vector3(-CareerController.Instance.people.transform.localPosition.x, -CareerController.Instance.people.transform.localPosition.y, 0);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        locationBtnObj.SetActive(true);
        stopLocationBtnObj.SetActive(false);
        mapMove.enabled = true;
    }

    public void OnStopLocationClick()
    {
        // Restores the same state as the end of IE_location when the player stops following early.
        StopCoroutine(locationCoroutine);
        locationBtnObj.SetActive(true);
        stopLocationBtnObj.SetActive(false);
        mapMove.enabled = true;
    }

    public void OnOpenVehicleClick()
    {
        Map nextMap = CareerController.Instance.people.GetPeopleVehicleMap();
        // Goes on only if the player has a vehicle map, using Unity's object truth test.
        if (nextMap)
        {
            controller.ToBeFoundPanel.ShowDepositResources(nextMap);
            controller.BackpackPanel.OnOpenBackpackPanel();
            controller.OnOpenBlackPanel();
        }
    }

    public void ResetVehivleState(bool isCanUse)
    {
        vehivleBtn.interactable = isCanUse;
    }
}
