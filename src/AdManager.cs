/*
 * Bridges the game to a Java ad and device helper on Android through Unity's JNI wrappers. Nearly
 * every method builds a fresh Java object of the AAR class and re-reads the current activity into
 * the public fields before making its one Java call, so this side keeps no Java state between
 * calls. Init passes the configured IDs to the Java side once. Later calls query readiness, load
 * and show rewarded and interstitial ads, vibrate, and read a device UUID. waittingCount is the
 * only counter kept here, and it paces interstitials across level passes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdManager : SingleInstance<AdManager>
{

    private static string APP_ID = "YOUR_APP_ID";
    private static string APP_KEY = "fake_app_key";
    private static string APP_TOKEN = "fake_app_token";
    private static string AD_ID = "YOUR_AD_ID";
    private static string BANNER_ID = "YOUR_BANNER_ID";
    private static string INSERTER_ID = "YOUR_INSERTER_ID";
    private static bool debugOpen = false;
    public int adInterval = 4;    // 进入次数达到后，再显示广告
    public int goolgeAdInterval = 5;    // 进入次数达到后，再显示广告
    /// <summary>
    /// Incremented and reset by ShowInterstitialAdByPassLevel.
    /// </summary>
    public int waittingCount = 0;   // 已经进入次数

    public AndroidJavaObject mainActivity;
    public AndroidJavaObject javaAdManager;
    string AAR = "com.xiaomi.ad.demo.AdApplication";

    /// <summary>
    /// Any exception from the Java bridge is caught and only logged, so a failed setup leaves the
    /// game running without ads.
    /// </summary>
    public void Init()
    {
        try
        {
            APP_ID = "YOUR_APP_ID";
            AD_ID = "YOUR_AD_ID";
            BANNER_ID = "YOUR_BANNER_ID";
            INSERTER_ID = "YOUR_INSERTER_ID";
            javaAdManager = new AndroidJavaObject(AAR);
            mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            if (javaAdManager != null && mainActivity != null)
            {
                // The argument order must match the Java Init signature, because the call is
                // resolved by method name and argument types.
                javaAdManager.Call("Init", mainActivity, debugOpen, APP_ID, APP_KEY, APP_TOKEN, AD_ID, BANNER_ID, INSERTER_ID);
            }
        }
        catch(System.Exception e)
        {
            Debug.LogError("广告初始化失败" + e.ToString());
        }

    }

    public void LoadAd()
    {
        javaAdManager = new AndroidJavaObject(AAR);
        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        if (javaAdManager == null || mainActivity == null)
        {
            javaAdManager.Call("Init", mainActivity, debugOpen, APP_ID, APP_KEY, APP_TOKEN, AD_ID);
        }
        else
        {
            javaAdManager.Call("CreateActivity", mainActivity);
        }
    }

    /// <summary>
    /// With revival true, an ad is shown only when one is already ready. Otherwise a load is
    /// started and the method returns, so the caller must try again later. Each ad that is shown is
    /// reported to FlurryManager as other_playAd with type "1".
    /// </summary>
    public void ShowAd(bool revival)
    {
        if (revival)
        {
            if (!SingleInstance<AdManager>.Instance.AdIsReady())
            {
                SingleInstance<AdManager>.Instance.LoadAd();
                return;
            }
            javaAdManager = new AndroidJavaObject(AAR);
            mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            javaAdManager.Call("ShowAd", "Ad", "VideoAdCallc");
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("type", revival ? "1" : "2");
            SingleInstance<FlurryManager>.Instance.Log("other_playAd", Action.PlayAd, dict);
        }
        else
        {
            if (!SingleInstance<AdManager>.Instance.AdIsReady())
            {
                SingleInstance<AdManager>.Instance.LoadAd();
                return;
            }
        }

    }

    /// <summary>
    /// Refreshes the Java object like the other bridge methods and returns the Java side's answer
    /// as a bool.
    /// </summary>
    public bool AdIsReady()
    {
        javaAdManager = new AndroidJavaObject(AAR);
        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        return javaAdManager.Call<bool>("AdIsReady");
    }

    /// <summary>
    /// 震动,单位为毫秒
    /// </summary>
    public void Shake(long time)
    {
        // A shakeState of 0 means vibration is off. Load defaults it to 1 when nothing is saved.
        if (SingleInstance<LocalStoreManager>.Instance.shakeState == 0)
        {
            return;
        }
        javaAdManager = new AndroidJavaObject(AAR);
        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        javaAdManager.Call("Shake", time);
    }


    /// <summary>
    /// 正在播放视频
    /// </summary>
    public bool IsPlayingAd()
    {
        javaAdManager = new AndroidJavaObject(AAR);
        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        return javaAdManager.Call<bool>("IsPlayingAd");
    }

    /// <summary>
    /// Unlike most queries, this passes the activity as an argument. FlurryManager.Log calls it
    /// twice for every event.
    /// </summary>
    public string GetUUID()
    {
        javaAdManager = new AndroidJavaObject(AAR);
        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        return javaAdManager.Call<string>("GetUUID", mainActivity);
    }

    public void ShowBannerAd()
    {
        javaAdManager = new AndroidJavaObject(AAR);
        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        javaAdManager.Call("ShowBannerAd");
    }

    public void LoadInterstitialAd()
    {
        javaAdManager = new AndroidJavaObject(AAR);
        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        javaAdManager.Call("LoadVInsertAd");
    }

    /// <summary>
    /// This method and ShowInterstitialAd do not refresh mainActivity, so that field keeps whatever
    /// the last other call stored.
    /// </summary>
    public bool IsInterstitialAdReady()
    {
        javaAdManager = new AndroidJavaObject(AAR);
        return javaAdManager.Call<bool>("VInsertAdReady");
    }

    public void ShowInterstitialAd()
    {
        javaAdManager = new AndroidJavaObject(AAR);
        javaAdManager.Call("ShowVInsertAd", "Ad", "InsertAdCallc");

    }

    /// <summary>
    /// Counts level passes and tries an interstitial on every goolgeAdInterval-th pass. With the
    /// default of 5, passes one to four only increment the count, and the fifth resets it to 0 and
    /// shows an ad if one is ready. The count resets even when no ad is ready, so a missed chance
    /// waits another five passes.
    /// </summary>
    public void ShowInterstitialAdByPassLevel()
    {
        SingleInstance<AdManager>.Instance.waittingCount++;
        if (waittingCount < goolgeAdInterval)
        {
            return;
        }
        else
        {
            SingleInstance<AdManager>.Instance.waittingCount = 0;
        }

        if (SingleInstance<AdManager>.Instance.IsInterstitialAdReady())
        {
            ShowInterstitialAd();
        }
    }
}
