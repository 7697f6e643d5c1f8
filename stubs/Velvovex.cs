// Stand-ins for the ad and analytics plug-ins (the Velvovex ad server, Flurry, Chartboost), which
// are not rebuilt: no ad network is reached, and each call logs what it was asked.
using UnityEngine;

namespace Velvovex
{
    public static class AdServer
    {
        /// <summary>
        /// No interstitial is ever shown here, so the back key never closes one: true.
        /// </summary>
        public static bool OnCloseInterstitial()
        {
            return true;
        }
    }

    public static class Flurry
    {
        public static void LogEvent(string eventName)
        {
            Debug.Log("Flurry event: " + eventName);
        }
    }

    public static class Chartboost
    {
        public static void ShowMoreApps()
        {
            Debug.Log("Chartboost: more apps");
        }
    }
}
