// Stand-in for the GameAnalytics SDK (namespace GameAnalyticsSDK). Written from
// src/GamePlayUIManager.cs: each progression event is printed with its status and name.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Debug.Log("[analytics] " + progressionStatus + " " + progression01);
        }
    }
}
