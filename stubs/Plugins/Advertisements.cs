// Stand-in for the Unity Ads plug-in: an interstitial is logged, not shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show()
        {
            Debug.Log("interstitial shown");
        }
    }
}
