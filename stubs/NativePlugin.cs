// Stand-in for the native ad and billing plug-in. Ads show nothing; a purchase is never paid:
// "Fail" is answered to UI_IAPPanel.IAP_CallBack a second later, as a store answers after a while.
using System.Collections;
using UnityEngine;

public static class NativePlugin
{
    public static void ShowBannerAd()
    {
    }

    public static void ShowInsertAd()
    {
    }

    public static void IAPBuy(string productID)
    {
        UI_GameCanvas.controller.StartCoroutine(answerUnpaid());
    }

    private static IEnumerator answerUnpaid()
    {
        yield return new WaitForSeconds(1);
        UI_GameCanvas.controller.IAPPanel.IAP_CallBack("Fail");
    }
}
