/*
 * Wraps the AdMob plugin's singleton for interstitial, banner and rewarded video ads. initAdmob
 * must run first: it stores fixed unit IDs in the fields, subscribes the four event handlers and
 * starts the SDK. Every other method dereferences ad, which stays null until then. The
 * interstitial and video handlers reload their ad whenever one closes, so a new one can be ready
 * for the next show.
 */
using UnityEngine;
using admob;

public class AdmobManager : SingleInstance<AdmobManager>
{

    string appID = string.Empty;
    string bannerID = string.Empty;
    string interstitialID = string.Empty;
    string videoID = string.Empty;
    string nativeBannerID = string.Empty;
    Admob ad;
    bool isShowBanner = false;

    /// <summary>
    /// The arguments are not copied into the fields. initSDK receives the appID argument, because
    /// that parameter shadows the field of the same name.
    /// </summary>
    public void initAdmob(string appID, string videoID)
    {
        this.appID = "YOUR_ADMOB_APP_ID";
        this.bannerID = "YOUR_ADMOB_BANNER_ID";
        this.interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
        this.videoID = "YOUR_ADMOB_VIDEO_ID";
        this.nativeBannerID = "YOUR_ADMOB_NATIVE_BANNER_ID";


        AdProperties props = new AdProperties();
        props.isTesting = true;
        ad = Admob.Instance();
        ad.bannerEventHandler += onBannerEvent;
        ad.interstitialEventHandler += onInterstitialEvent;
        ad.rewardedVideoEventHandler += onRewardedVideoEvent;
        ad.nativeBannerEventHandler += onNativeBannerEvent;
        ad.initSDK(appID);
    }



    public void LoadInterstitialAd()
    {
        Debug.LogError("#####################LoadInterstitialAd");
        ad.loadInterstitial(interstitialID);
    }

    public bool IsInterstitialAdReady()
    {
        Debug.LogError("#####################IsInterstitialAdReady");
        return ad.isInterstitialReady();
    }

    public void ShowInterstitialAd()
    {
        Debug.LogError("#####################ShowInterstitialAd");
        ad.showInterstitial();
    }
    /// <summary>
    /// isShowBanner is set on the first call and never cleared in this class, so the banner is
    /// requested at most once per instance.
    /// </summary>
    public void ShowBannerAd()
    {
        if (isShowBanner)
        {
            return;
        }
        isShowBanner = true;
        ad.showBannerRelative(bannerID, AdSize.SMART_BANNER, AdPosition.BOTTOM_CENTER);
    }

    /// <summary>
    /// Queries the plugin twice: once for the log line and once for the result.
    /// </summary>
    public bool ReadyVideo()
    {
        Debug.LogError("#####################ReadyVideo00000 " + ad.isRewardedVideoReady());
        return ad.isRewardedVideoReady();
    }

    public void ShowVideo()
    {
        Debug.LogError("#####################ShowVideo11111");
        ad.showRewardedVideo();
    }

    public void LoadVideo()
    {
        Debug.LogError("#####################LoadVideo2222222");
        ad.loadRewardedVideo(videoID);
    }

    void onInterstitialEvent(string eventName, string msg)
    {
        Debug.LogError("###########handler onAdmobEvent---" + eventName + "   " + msg);
        // Reloading on close keeps the next interstitial loading right after the previous one
        // ends.
        if (eventName == AdmobEvent.onAdClosed)
        {
            LoadInterstitialAd();
        }
    }

    void onBannerEvent(string eventName, string msg)
    {
        Debug.LogError("handler onAdmobBannerEvent---" + eventName + "   " + msg);
    }

    void onRewardedVideoEvent(string eventName, string msg)
    {
        Debug.LogError("#####################onRewardedVideoEvent333333333");
        Debug.LogError("handler onRewardedVideoEvent---" + eventName + "  rewarded: " + msg);
        // Uses the same reload-on-close pattern for rewarded video, with the stored videoID.
        if (eventName == AdmobEvent.onAdClosed)
        {
            LoadVideo();
        }
    }

    void onNativeBannerEvent(string eventName, string msg)
    {
        Debug.LogError("handler onAdmobNativeBannerEvent---" + eventName + "   " + msg);
    }
}
