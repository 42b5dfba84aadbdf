// Stand-in for the Admob Unity plug-in (namespace admob), an ad service: it prints each call,
// has no ad ready, and raises an ad event only when a test asks it to.
using System;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class Admob
    {
        private static Admob instance;

        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;
        public event AdmobEventHandler nativeBannerEventHandler;

        public static Admob Instance()
        {
            if (instance == null)
            {
                instance = new Admob();
            }
            return instance;
        }

        public void initSDK(string appId)
        {
            Print("initSDK", appId);
        }

        public void loadInterstitial(string adUnitId)
        {
            Print("loadInterstitial", adUnitId);
        }

        /// <summary>
        /// Both ready checks always return false here, whatever was loaded, unlike the plug-in,
        /// which reports true once an ad has loaded.
        /// </summary>
        public bool isInterstitialReady()
        {
            Print("isInterstitialReady");
            return false;
        }

        public void showInterstitial()
        {
            Print("showInterstitial");
        }

        public void showBannerRelative(string adUnitId, AdSize size, AdPosition position)
        {
            Print("showBannerRelative", adUnitId, size, position);
        }

        public bool isRewardedVideoReady()
        {
            Print("isRewardedVideoReady");
            return false;
        }

        public void showRewardedVideo()
        {
            Print("showRewardedVideo");
        }

        public void loadRewardedVideo(string adUnitId)
        {
            Print("loadRewardedVideo", adUnitId);
        }

        /// <summary>
        /// For tests: the plug-in reporting an interstitial event.
        /// </summary>
        public void RaiseInterstitialEvent(string eventName, string msg)
        {
            if (interstitialEventHandler != null)
            {
                interstitialEventHandler(eventName, msg);
            }
        }

        private static void Print(string call, params object[] args)
        {
            Console.WriteLine("Admob." + call + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AdProperties
    {
        public bool isTesting;
    }

    public enum AdSize
    {
        SMART_BANNER,
    }

    public enum AdPosition
    {
        BOTTOM_CENTER,
    }

    public static class AdmobEvent
    {
        public const string onAdClosed = "onAdClosed";
    }
}
