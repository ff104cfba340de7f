/*
 * Lets the player expand the warehouse of the map currently shown in ToBeFoundPanel.
 * OnOpenExtendPanel reads the saved level for that map, prepares the next level's data and fills
 * the requirement slots, or closes itself when the map has no ExtendHouse or is already at the
 * last level. OnExtendClick checks the requirements, then IE_extendHouse plays a sped-up wait,
 * saves the new level and grows the grid from the old capacity to the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DRADELIX;

public class UI_ExtendPanel : MonoBehaviour
{
    public Item[] needItems;
    public Text gridCountTxt;

    public GameObject noResourceToExtendObj;

    public GameObject extendHouseStateObj;
    public Image extendHouseDownTimeImg;

    private ExtendHouse extendHouse;

    private ExtendHouse.Data levelExtendData;

    private int currentHouseLevel;
    private int nextHouseLevel;
    private Map map;

    public AudioSource soundAudio;

    public void OnExtendClick()
    {
        // Nothing happens while the player cannot act, and no prompt is shown.
        if (!CareerController.Instance.people.IsCanOperation())
        {
            return;
        }
     
        if (extendHouse.CheckCanExtendHouse(nextHouseLevel,false))
        {
            StartCoroutine(IE_extendHouse());
        }
        else
        {
            Debug.Log("No Resources!");

            noResourceToExtendObj.SetActive(true);
            Invoke("hideNoResource",2);
        }
    }

    IEnumerator IE_extendHouse()
    {
        soundAudio.Play();
        // The game runs at ten times speed during the 30-unit wait, and the bar drains from full
        // to empty as downTime falls; the scale is set back to 1 afterwards.
        Time.timeScale = 10;
        extendHouseStateObj.SetActive(true);
        float downTime = 30;
        while (downTime>0)
        {
            downTime -= Time.deltaTime;
            extendHouseDownTimeImg.fillAmount = downTime / 30;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        Time.timeScale = 1;
        soundAudio.Stop();
        CareerController.Instance.people.ResetFatigue(5);
        extendHouse.CheckCanExtendHouse(nextHouseLevel, true);

        DataManager.Instance.SaveWarehouseLevel(map.mapData.MapID, nextHouseLevel);
        // A negative level means no expansion has been made yet, so the grid grows from 0; for
        // example, going from level -1 to 0 grows it to extendHouseDatas[0].GridCount.
        if (currentHouseLevel<0)
        {
            UI_GameCanvas.controller.ToBeFoundPanel.ExtendGrid(0, levelExtendData.GridCount);
        }
        else
        {
            UI_GameCanvas.controller.ToBeFoundPanel.ExtendGrid(extendHouse.extendHouseDatas[currentHouseLevel].GridCount, levelExtendData.GridCount);
        }
        extendHouseStateObj.SetActive(false);
        gameObject.SetActive(false);
        UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
    }

    void hideNoResource()
    {
        noResourceToExtendObj.SetActive(false);
    }

    public void OnCloseClick()
    {
        UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
        gameObject.SetActive(false);
    }

    public void OnOpenExtendPanel()
    {
        map = UI_GameCanvas.controller.ToBeFoundPanel.exploreMap;
        extendHouse = map.gameObject.GetComponent<ExtendHouse>();

        currentHouseLevel = DataManager.Instance.GetWarehouseLevel(map.mapData.MapID);
        // A saved level of -1 gives next level 0, so the first entry of extendHouseDatas is the
        // first expansion.
        nextHouseLevel = currentHouseLevel + 1;
        if (extendHouse != null && nextHouseLevel<extendHouse.extendHouseDatas.Length)
        {
            UI_GameCanvas.controller.OnOpenBlackCtrlPanel();
            gameObject.SetActive(true);

            levelExtendData = extendHouse.extendHouseDatas[nextHouseLevel];

            if (LocalizationManager.instance.IsChinese())
            {
                gridCountTxt.text = "扩建容量到" + levelExtendData.GridCount;
            }
            else
            {
                gridCountTxt.text = "Expansion capacity to " + levelExtendData.GridCount;
            }

            // Requirement slots beyond the level's NeedDatas are hidden, and any needs beyond the
            // number of slots are not shown.
            for (int i = 0; i < needItems.Length; i++)
            {
                if (i < levelExtendData.NeedDatas.Length)
                {
                    needItems[i].gameObject.SetActive(true);

                    ExtendHouse.NeedData extendData = levelExtendData.NeedDatas[i];

                    needItems[i].ResetGridItem(true,extendData.NeedResources.GetComponent<SpriteRenderer>().sprite, extendData.NeedCount.ToString(), extendData.NeedResources, 1);
                }
                else
                {
                    needItems[i].gameObject.SetActive(false);
                }
            }

        }
        else
        {
            UI_GameCanvas.controller.OnCloseBlackCtrlPanel();
            gameObject.SetActive(false);
        }

    }

}
