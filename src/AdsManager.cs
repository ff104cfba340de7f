/*
 * Shows the rewarded video placement through Unity Ads and logs how the viewing ended. The
 * instance that awoke last is kept in a static field, so other code can ask it for an ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instances;  //这个类的实例

    public void Awake()
    {
        Instances = this;
    }

    //展示奖励广告
    public bool ShowRewardeAd()
    {     
        // Returns false and shows nothing when the placement is not loaded yet. True means only
        // that the ad started, not that it was watched.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            return true;
        }
        return false;
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before resching the end.");
                break;
            case ShowResult.Failed:
                Debug.Log("The ad failed to be shown.");
                break;

        }
    }
}
