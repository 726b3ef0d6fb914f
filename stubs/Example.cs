// Stand-in for the reward-video ad SDK's Example script. No ad network is reached: a requested ad
// plays to its end at once and is reported closed, so the game pays its reward.
using UnityEngine;

public class Example : MonoBehaviour
{
    /// <summary>true preloads an ad (nothing to show); false plays one and reports it closed.</summary>
    public void LoadRewardAd(bool preload)
    {
        if (preload)
        {
            Debug.Log("Ad preloaded");
            return;
        }
        Debug.Log("Ad played");
        UIManager.Instance.AdvertisingClosed();
    }
}
