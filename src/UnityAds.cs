using UnityEngine.Advertisements;

/// <summary>
/// Shows an interstitial ad through Unity Ads.
/// </summary>
public class UnityAds
{
    public void ShowAd()
    {
        Advertisement.Show();
    }
}
