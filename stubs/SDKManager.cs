// Stand-in for the ad and billing services: a reward ad loads 1 s after start and 1 s after each
// one watched; billing answers unpaid.
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    static SDKManager single;

    /// <summary>
    /// Only a test's own call sets this; then billing answers paid.
    /// </summary>
    public bool billingPaid = false;

    float rewardAdReadyTime = 1;

    public static SDKManager Instance()
    {
        if (single == null)
        {
            single = new GameObject("SDKManager").AddComponent<SDKManager>();
            DontDestroyOnLoad(single.gameObject);
        }
        return single;
    }

    public bool IsRewardAdReady()
    {
        return Time.time >= rewardAdReadyTime;
    }

    public void WatchRewardAd(RewardWatchAdButton target)
    {
        if (IsRewardAdReady())
        {
            Debug.Log("SDKManager: reward ad played");
            rewardAdReadyTime = Time.time + 1;
            target.finishWatchAdAction();
        }
    }

    public void BillItem(SDKComponent item, string key)
    {
        if (billingPaid)
        {
            Debug.Log("SDKManager: billing " + key + " paid");
            item.BuySucceeded();
        }
        else
        {
            Debug.Log("SDKManager: billing " + key + " answered unpaid");
        }
    }
}
