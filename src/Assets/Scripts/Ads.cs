/*
 * Plays Unity Advertisements placements. ShowAd plays "video" when it is ready. RewarderAd plays
 * "rewardedVideo" and returns whether it started.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{

    public void ShowAd()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    public bool RewarderAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo");

            return true;
        }

        return false;
    }
}
