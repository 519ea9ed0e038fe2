// Stand-in for the GameAnalytics SDK: prints what the game sends it.
using System;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void SetBuildAllPlatforms(string build) => Console.WriteLine("GameAnalytics build: " + build);
        public static void Initialize() => Console.WriteLine("GameAnalytics initialized");
        public static void NewDesignEvent(string eventName) => Console.WriteLine("GameAnalytics design event: " + eventName);
    }
}
