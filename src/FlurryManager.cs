/*
 * Starts a Flurry session and sends analytics events. Init reports a start event and a Login event
 * carrying the loaded login count, so it must run after LocalStoreManager.Init.
 */
using System.Collections.Generic;
using FlurrySDK;
using UnityEngine;

public class FlurryManager : SingleInstance<FlurryManager>
{

    public FlurryManager()
    {

    }

    private readonly string FLURRY_API_KEY = "YOUR_FLURRY_API_KEY";

    public void Init()
    {
        new Flurry.Builder()
                .WithCrashReporting(true)
                .WithLogEnabled(true)
                .WithLogLevel(Flurry.LogLevel.VERBOSE)
                .Build(FLURRY_API_KEY);

        Debug.Log("AgentVersion: " + Flurry.GetAgentVersion());
        Debug.Log("ReleaseVersion: " + Flurry.GetReleaseVersion());

        Flurry.SetReportLocation(true);
        Flurry.EventRecordStatus logEventstatus = Flurry.LogEvent("Unity Event");
        Debug.Log("Log Unity Event status: " + logEventstatus);

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("count", SingleInstance<LocalStoreManager>.Instance.loginCount.ToString());
        logEventstatus = Flurry.LogEvent("Login", dict, true);
        Flurry.EndTimedEvent("Login");

    }


    /// <summary>
    /// 打点处理
    /// </summary>
    public void Log(string tag,Action action, Dictionary<string,string> desc)
    {
        desc.Add("ac", "s_publishgame");
        // GetUUID makes a new Java call each time, so it runs twice per event.
        desc.Add("uuid", SingleInstance<AdManager>.Instance.GetUUID());
        desc.Add("action", action.ToString());
        desc.Add("appId", Define.APPID);
        desc.Add("appVer", Define.VERSION);
        desc.Add("level", SingleInstance<DataModel>.Instance.currentLevel.ToString());
        desc.Add("platform", Define.ANDRIOD);
        desc.Add("playerId", SingleInstance<AdManager>.Instance.GetUUID());
        desc.Add("channel", "小米");

        Flurry.EventRecordStatus logEventstatus = Flurry.LogEvent(tag, desc, true);
        Flurry.EndTimedEvent(tag);
    }
}
