/*
 * Plays the booted game or calls the ad managers directly, then checks the lines printed to
 * Output. Each test stops at once when Isolated() returns true.
 */
using admob;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void LevelStartIsLoggedAndTheFifthNewLevelShowsAnInterstitial()
    {
        if (Isolated()) return;
        Boot();
        Assert.Contains("Flurry.LogEvent(other_battleStart, {ac=s_publishgame, uuid=, action=NewLevel, appId=YOUR_APP_ID, appVer=0.2.0, level=1, platform=android, playerId=, channel=", Output);
        AndroidJavaObject.Answer("VInsertAdReady", true);
        Program.Tap("start");

        // Boot logged level 1, and each pass wins the current level and restarts into the next, so
        // the loop starts levels 2 to 5. No ShowVInsertAd line appears after any win, including
        // the win that ends level 4, so the one counted after the loop comes with the restart into
        // level 5.
        for (int level = 2; level <= 5; level++)
        {
            WinLevel();
            Assert.Equal(0, Count("ShowVInsertAd"));
            Program.Tap("restart");
            // The end line carries the level just won and the start line the new one: at level = 3
            // they read level=2 and level=3.
            Assert.Contains("Flurry.LogEvent(other_battleEnd, {type=0, deadLevel=, ac=s_publishgame, uuid=, action=PassLevel, appId=YOUR_APP_ID, appVer=0.2.0, level=" + (level - 1), Output);
            Assert.Contains("action=NewLevel, appId=YOUR_APP_ID, appVer=0.2.0, level=" + level, Output);
        }
        Assert.Equal(1, Count("AdApplication.ShowVInsertAd(Ad, InsertAdCallc)"));
    }

    [Fact]
    public void PauseAndResumeAreLogged()
    {
        if (Isolated()) return;
        Boot();
        Engine.Pause(true);
        Assert.Contains("Flurry.LogEvent(Logout, {initiative=2, gameStatus=1, ac=s_publishgame, uuid=, action=LoginOut", Output);

        AndroidJavaObject.Answer("IsPlayingAd", true);
        Engine.Pause(false);
        Assert.Contains("Flurry.LogEvent(Login, {initiative=2, gameStatus=2, ac=s_publishgame, uuid=, action=Login", Output);
    }

    [Fact]
    public void NativeCallbacksReachAdCallback()
    {
        if (Isolated()) return;
        Boot();
        AndroidJavaObject.UnitySendMessage("Ad", "VideoAdCallc", "rewarded");
        AndroidJavaObject.UnitySendMessage("Ad", "InsertAdCallc", "closed");

        Assert.Contains("callback to unity :rewarded", Output);
        Assert.Contains("callback to unity :closed", Output);
    }

    [Fact]
    public void AdmobReloadsAfterCloseAndAsksForTheBannerOnce()
    {
        if (Isolated()) return;
        AdmobManager admob = SingleInstance<AdmobManager>.Instance;
        admob.initAdmob("app", "video");
        Assert.Contains("Admob.initSDK(app)", Output);
        admob.LoadInterstitialAd();
        Assert.False(admob.IsInterstitialAdReady());

        // A load event asks for nothing, so the count stays at the one from LoadInterstitialAd. A
        // close event asks for a new ad, so the count reaches 2.
        Admob.Instance().RaiseInterstitialEvent("onAdLoaded", string.Empty);
        Assert.Equal(1, Count("Admob.loadInterstitial(YOUR_ADMOB_INTERSTITIAL_ID)"));
        Admob.Instance().RaiseInterstitialEvent(AdmobEvent.onAdClosed, string.Empty);
        Assert.Equal(2, Count("Admob.loadInterstitial(YOUR_ADMOB_INTERSTITIAL_ID)"));
        admob.ShowBannerAd();
        admob.ShowBannerAd();
        Assert.Equal(1, Count("Admob.showBannerRelative(YOUR_ADMOB_BANNER_ID, SMART_BANNER, BOTTOM_CENTER)"));
    }
}
