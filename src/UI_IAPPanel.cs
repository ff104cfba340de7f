/*
 * Sells items through the native purchase plugin and delivers them to the map stored when the
 * panel opened. OnIAPClick starts the purchase and blocks input behind a wait message; the
 * plugin's answer arrives in IAP_CallBack as either an index into IAPDatas or "Fail". On success,
 * the product and its count go to ToBeFoundPanel with the backpack open; in both cases the
 * blocking overlays close.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_IAPPanel : MonoBehaviour
{

    public IAPItem[] IAPDatas;

    Map explortMap;

    public void OnIAPClick(int index)
    {
        NativePlugin.IAPBuy(IAPDatas[index].ProductID);
        UI_GameCanvas.controller.OnOpenBlackGameCtrlPanel();
        UI_GameCanvas.controller.ClickPanel.OnOpenPausePanel("One moment please","请稍等");
    }

    public void IAP_CallBack(string productIndex)
    {
        if (productIndex != "Fail")
        {
            // The callback string must be a decimal index into IAPDatas; for example, "2" delivers
            // IAPDatas[2].ProductCount of its ProductObj.
            int index = int.Parse(productIndex);
            UI_GameCanvas.controller.ToBeFoundPanel.ShowIAPProductResources(explortMap, IAPDatas[index].ProductObj, IAPDatas[index].ProductCount);
            UI_GameCanvas.controller.OnOpenBlackPanel();
            UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel();
        }
        else {
            UI_GameCanvas.controller.OnOpenFailIAPPrompt();
        }
        UI_GameCanvas.controller.OnCloseBlackGameCtrlPanel();
        UI_GameCanvas.controller.ClickPanel.OnClosePausePanel();
    }

    public void OnShowIAPPanel(Map map)
    {
        explortMap = map;
        gameObject.SetActive(true);
        UI_GameCanvas.controller.TopPanel.ResetTopColorExplore();

        for (int i = 0; i < IAPDatas.Length; i++)
        {
            if (LocalizationManager.instance.IsChinese())
            {
                IAPDatas[i].NameTxt.text = IAPDatas[i].ProductObj.GetComponent<BaseObject>().NameCN;
                IAPDatas[i].ValueTxt.text = IAPDatas[i].ValueCN;
            }
            else
            {
                IAPDatas[i].NameTxt.text = IAPDatas[i].ProductObj.GetComponent<BaseObject>().NameEN;
                IAPDatas[i].ValueTxt.text = IAPDatas[i].Value;
            }
            // The description is the localized name, " x " and the count, so a count of 5 gives
            // "Name x 5".
            IAPDatas[i].ProductDescribeTxt.text = IAPDatas[i].NameTxt.text+" x "+ IAPDatas[i].ProductCount;
        }
    }

    public void OnCloseIAPPanel()
    {
        UI_GameCanvas.controller.TopPanel.ResetTopColorInit();
        gameObject.SetActive(false);
    }

    [System.Serializable()]
    public class IAPItem
    {
        public string ProductID;
        public GameObject ProductObj;
        public float ProductCount;
        public string Value;
        public string ValueCN;
        public Text NameTxt;
        public Text ValueTxt;
        public Text ProductDescribeTxt;
    }
}
