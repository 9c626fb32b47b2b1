// Stand-in for the GameAnalytics SDK, an analytics service: it logs each design event as
// "analytics NAME VALUE" and sends nothing anywhere.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) { Debug.Log("analytics " + eventName); }
        public static void NewDesignEvent(string eventName, float eventValue) { Debug.Log("analytics " + eventName + " " + eventValue); }
    }
}
