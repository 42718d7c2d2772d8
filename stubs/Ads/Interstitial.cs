// Stand-in for the ad network (not rebuilt): showing an interstitial only reports it.
using UnityEngine;

namespace Ads
{
    public static class Interstitial
    {
        public static void Show(string location)
        {
            Debug.Log("ad shown: " + location);
        }
    }
}
