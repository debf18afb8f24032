// Stand-in for the Umeng analytics SDK (namespace Umeng), written from the scripts' calls only:
// each call is logged with Debug.Log("Umeng: ...") and kept in UmengLog.Events (cleared on Host.Resetting).
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    /// <summary>Host side: the calls made so far, e.g. "GA.StartLevel(3)", for tests.</summary>
    public static class UmengLog
    {
        public static readonly List<string> Events = new List<string>();

        static UmengLog()
        {
            Host.Resetting += Events.Clear;
        }

        internal static void Add(string call)
        {
            Events.Add(call);
            Debug.Log("Umeng: " + call);
        }
    }

    public static class GA
    {
        public static void StartLevel(string level) { UmengLog.Add("GA.StartLevel(" + level + ")"); }
        public static void FinishLevel(string level) { UmengLog.Add("GA.FinishLevel(" + level + ")"); }
        public static void FailLevel(string level) { UmengLog.Add("GA.FailLevel(" + level + ")"); }
    }

    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            UmengLog.Add("Analytics.StartWithAppKeyAndChannelId(" + appKey + ", " + channelId + ")");
        }

        public static void SetLogEnabled(bool value)
        {
            UmengLog.Add("Analytics.SetLogEnabled(" + (value ? "true" : "false") + ")");
        }
    }
}
