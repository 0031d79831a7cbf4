// Stand-in for the game's ad service, which can't be had here: no rewarded video is ever ready
// unless a test's own call makes it so.
using UnityEngine;

public class pAds : MonoBehaviour
{
    public static pAds ADS;

    bool isRewardedReady = false;

    void Start ()
    {
        ADS = this;
    }

    public bool hasRewarded ()
    {
        return isRewardedReady;
    }

    // Only a test calls this.
    public void setRewardedReadyForTest (bool isReady)
    {
        isRewardedReady = isReady;
    }

    public void showRewarded (pCell cell)
    {
        if (!hasRewarded()) return;

        isRewardedReady = false;
        cell.rewardedFinished();
    }
}
