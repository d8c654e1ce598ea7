// Stand-in for the ad service. There is no ad network here: a rewarded video counts as watched,
// and an interstitial only writes a log line.
public delegate void AdCallBack();

public class AdController
{
    public static AdController adControllerInsta = new AdController();

    /// <summary>Only tests set it: the service then answers that it has no ads.</summary>
    public bool noAds;

    public void ShowRewardBasedVideoAd(AdCallBack onReward, AdCallBack onNotFinished, AdCallBack onNoAds)
    {
        if (noAds) onNoAds();
        else onReward();
    }

    public void ShowInterstitialAd()
    {
        UnityEngine.Debug.Log("interstitial ad");
    }
}
