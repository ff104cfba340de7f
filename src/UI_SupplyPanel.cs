/*
 * On opening, lists each supply's rewards as text and tints the top panel with its explore colour;
 * closing restores the normal colour. When ShowRewardeAd returns true, the chosen supply goes to
 * the found panel, the backpack opens and the map starts cooling; otherwise the no-ads prompt
 * opens and nothing is given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

/// <summary>
/// The ad supply point: each supply is given for watching a rewarded ad.
/// </summary>
public class UI_SupplyPanel : MonoBehaviour
{
    [Serializable]
    public class SupplyAward
    {
        public GameObject supplyObj;
        public float supplyCount;
    }

    [Serializable]
    public class Supply
    {
        public SupplyAward[] supplyAward;
        public Text supplyAwardTxt;
    }

    public Supply[] supplies;

    private Map exploreMap;

    public void OnShowSupplyPanel(Map map)
    {
        exploreMap = map;
        gameObject.SetActive(true);
        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();
        for (int i = 0; i < supplies.Length; i++)
        {
            string award = string.Empty;
            for (int j = 0; j < supplies[i].supplyAward.Length; j++)
            {
                // Each reward adds "name x count," and the trailing comma is trimmed, e.g. "Water
                // x 2,Rice x 1".
                award += supplies[i].supplyAward[j].supplyObj.GetComponent<BaseObject>().GetName() + " x " + supplies[i].supplyAward[j].supplyCount + ",";
            }
            supplies[i].supplyAwardTxt.text = award.TrimEnd(',');
        }
    }

    public void OnWatchAdsClick(int index)
    {
        if (AdsManager.Instances.ShowRewardeAd())
        {
            OnCloseClick();
            // index picks the supply and must be within supplies.
            UI_GameCanvas.controller.ToBeFoundPanel.ShowSupplyAwardResources(exploreMap, supplies[index]);
            UI_GameCanvas.controller.OnOpenBlackPanel();
            UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel();
            exploreMap.StartCoolingMap();
        }
        else
        {
            UI_GameCanvas.controller.OnOpenNoAdsPrompt();
        }
    }

    public void OnCloseClick()
    {
        UI_GameCanvas.controller.TopPanel.ResetTopColorInit();
        gameObject.SetActive(false);
    }
}
