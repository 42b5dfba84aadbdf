/*
 * Drives whole game runs on level 1 through the shared GameTest helpers and checks the model, the
 * lobby widgets, the saved prefs file and the logged output after each. Each test begins with Boot
 * and then steers play: Under turns the tower to an angle and RunUntil steps frames until a
 * condition holds. The angles used follow the layout in the class summary: 240 drops the ball
 * through a gap, 60 puts it over danger and 150 over a safe piece. DieHalfWay is shared by the
 * revival tests so that they all start from the same death on the fifth floor.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Play on level 1, whose gaps all lie at 240 degrees of the tower, danger pieces at 60 and safe
/// pieces elsewhere.
/// </summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Reads the ball's local height each time it is called, so a test can compare heights before
    /// and after a bounce.
    /// </summary>
    private static float BallHeight
    {
        get { return GameObject.Find("Battle/Ball").transform.localPosition.y; }
    }

    [Fact]
    public void BallBouncesOnSafePiece()
    {
        // Returns without asserting when Isolated() reports true, as every game test here does.
        if (Isolated()) return;
        Boot();
        FallThrough(1);
        Assert.Equal(1, Model.breakCount);

        // 150 is neither the gap angle nor the danger angle, so the ball lands on a safe piece.
        Under(150);
        // The collision sound marks the landing, and the ten further frames let the bounce lift
        // the ball.
        RunUntil(() => Output.Contains("AudioSource.Play: normalcollider"));
        Program.Run(10);

        // The landing resets the break count from 1 to 0 and leaves the fallen-floor count at 1.
        Assert.Equal(0, Model.breakCount);
        Assert.Contains("AdApplication.Shake(1)", Output);
        Assert.True(BallHeight > 7.74f);
        Assert.Equal(1, Model.falledFloor);
    }

    [Fact]
    public void FloorsPassedBreakAndScore()
    {
        if (Isolated()) return;
        Boot();
        FallThrough(2);

        LobbyWindow lobby = Find<LobbyWindow>();
        Assert.Equal(2, Model.floorScore);
        // The score label reads one more than floorScore here.
        Assert.Equal("3", lobby.curentScore.text);
        // Two passed floors out of the eight that level 1 builds gives 2 / 8 = 0.25.
        Assert.Equal(0.25f, lobby.progress.fillAmount);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ScoreTemplate>(), score => score.scoreLabel.text == "+2");
        Assert.Equal("falling", GameObject.Find("3").transform.GetChild(0).GetComponent<Animator>().state);
        // With 101 and 102 passed, only the six lower floors remain listed.
        Assert.Equal(new[] { "103", "104", "105", "106", "107", "108" }, Model.floorNames);
        Program.Run(31);
        // Thirty-one more frames are enough for the falling floor object to be destroyed.
        Assert.Null(GameObject.Find("3"));
    }

    [Fact]
    public void LandingAfterThreeFloorsSmashesEvenDanger()
    {
        if (Isolated()) return;
        Boot();
        FallThrough(3);

        // 60 is the danger angle, yet after three straight falls the landing breaks the floor
        // rather than ending the run.
        Under(60);
        RunUntil(() => Model.falledFloor == 4);

        Assert.False(Model.gameover);
        Assert.Contains("AudioSource.Play: break", Output);
        Assert.Equal(Model.currentLevel, Model.floorScore);
        Assert.Equal(0, Model.breakCount);
    }

    [Fact]
    public void RadishGivesASmashingFall()
    {
        if (Isolated()) return;
        Boot();
        Program.Tap("start");
        // Falling through the 240 gap for two floors brings the ball to the floor that holds the
        // radish.
        Under(240);
        RunUntil(() => Model.falledFloor == 2);

        Transform radish = GameObject.Find("luobo").transform;
        // Atan2(x, z) turns the radish's local position into degrees around the tower's axis, and
        // adding the parent's yaw gives the tower angle to turn to; x = 1 and z = 0 give 90
        // degrees plus the yaw.
        Under(radish.parent.localEulerAngles.y + (float)(Math.Atan2(radish.localPosition.x, radish.localPosition.z) * 180 / Math.PI));
        RunUntil(() => Model.haveAccelerateBuff);
        Assert.Contains("AudioSource.Play: radish", Output);
        RunUntil(() => Model.falledFloor == 4);

        Assert.False(Model.gameover);
        Assert.Equal(2, Model.accelerateFloor);
        // The buff scales the score, so floorScore equals the level times accelerateNotCollider.
        Assert.Equal(Model.currentLevel * Model.accelerateNotCollider, Model.floorScore);
        Assert.Null(GameObject.Find("luobo"));
    }

    [Fact]
    public void EarlyDeathEndsTheRunAndRestartsTheLevel()
    {
        if (Isolated()) return;
        string prefs = Boot();
        // The ad is reported ready from the first death, yet the count checked at the top of each
        // pass stays 0 for the first two restarts.
        AndroidJavaObject.Answer("VInsertAdReady", true);
        LobbyWindow lobby = Find<LobbyWindow>();
        for (int death = 1; death <= 3; death++)
        {
            Assert.Equal(0, Count("ShowVInsertAd"));
            FallThrough(1);
            Under(60);
            RunUntil(() => Model.gameover);

            Assert.True(lobby.gameOver.activeSelf);
            Assert.False(lobby.revival.activeSelf);
            Assert.Equal(LocalLanguage.GetText(4), lobby.gameOverTips.text);
            // Dying on floor 102 saves a score of 1 under save_key_1, and no revival is offered
            // this early.
            Assert.Contains("save_key_1=1", File.ReadAllText(prefs));
            Assert.Contains("other_battleEnd, {type=1, deadLevel=102", Output);
            Assert.Contains("AudioSource.Play: gameover", Output);
            // Restart replays level 1 from a zero score with the full set of floors.
            Program.Tap("restart");

            Assert.Equal("0", lobby.curentScore.text);
            Assert.Equal(0, Model.sumScore);
            Assert.Equal("1", Model.levelConfig.id);
            Assert.Equal("101", Model.floorNames[0]);
            Assert.False(lobby.gameOver.activeSelf);
        }
        // Only after the third restart has an insert ad been shown.
        Assert.Equal(1, Count("ShowVInsertAd"));
    }

    /// <summary>
    /// Falls through two floors, bounces on the third, falls through it and the fourth, and so
    /// dies on a danger piece of the fifth, half way down.
    /// </summary>
    private static void DieHalfWay()
    {
        FallThrough(2);
        Under(150);
        // Breaking through two floors raises the break count, and the bounce at 150 resets it to
        // 0.
        RunUntil(() => Model.breakCount == 0);
        Under(240);
        // Two more falls at 240 take the ball to floor 4, and the landing at 60 then ends the run.
        RunUntil(() => Model.falledFloor == 4);
        Under(60);
        RunUntil(() => Model.gameover);
    }

    [Fact]
    public void DeathHalfWayOffersRevivalUntilTheCountdownEnds()
    {
        if (Isolated()) return;
        Boot();
        DieHalfWay();

        LobbyWindow lobby = Find<LobbyWindow>();
        Assert.True(lobby.revival.activeSelf);
        // The revival label starts its countdown at 5.
        Assert.Equal(string.Format(LocalLanguage.GetText(13), 5), lobby.revival.transform.Find("label").GetComponent<UILabel>().text);
        Program.Run(200);
        // After 200 frames the countdown has reached 1, and 60 more frames end it.
        Assert.Equal(string.Format(LocalLanguage.GetText(13), 1), lobby.revival.transform.Find("label").GetComponent<UILabel>().text);
        AndroidJavaObject.Answer("VInsertAdReady", true);
        Program.Run(60);

        // With no tap, the revival panel closes and the insert ad that was made ready is shown
        // once.
        Assert.False(lobby.revival.activeSelf);
        Assert.Equal(1, Count("ShowVInsertAd"));
    }

    [Fact]
    public void RevivalContinuesFromAboveWithASmashReady()
    {
        if (Isolated()) return;
        Boot();
        DieHalfWay();
        // No video ad is requested until revival is tapped.
        Assert.DoesNotContain("ShowAd(", Output);
        AndroidJavaObject.Answer("AdIsReady", true);

        Program.Tap("revival");
        Assert.Contains("AdApplication.ShowAd(Ad, VideoAdCallc)", Output);
        Assert.Contains("Flurry.LogEvent(other_playAd, {type=1", Output);
        // Revival puts the ball back at height 10 with a break count of 3, so the next landing
        // smashes through.
        Assert.Equal(10f, BallHeight);
        Assert.Equal(3, Model.breakCount);
        RunUntil(() => Model.falledFloor == 5);

        Assert.False(Model.gameover);
        Assert.Contains("AudioSource.Play: break", Output);
        Assert.False(Find<LobbyWindow>().gameOver.activeSelf);
    }

    [Fact]
    public void NoRevivalIsOfferedOnceTheThreeAreUsed()
    {
        if (Isolated()) return;
        Boot();
        DieHalfWay();
        LobbyWindow lobby = Find<LobbyWindow>();
        // The loop variable only counts the three revivals; each one ends with another landing on
        // danger.
        for (int floor = 6; floor <= 8; floor++)
        {
            Assert.True(lobby.revival.activeSelf);
            Program.Tap("revival");
            Under(60);
            RunUntil(() => Model.gameover);
        }

        // With all three revivals used, the fallen-floor count stops at 7 and no panel is offered.
        Assert.Equal(0, Model.revival);
        Assert.Equal(7, Model.falledFloor);
        Assert.False(lobby.revival.activeSelf);
    }

    [Fact]
    public void BottomPlateWinsAndRestartGoesToTheNextLevel()
    {
        if (Isolated()) return;
        string prefs = Boot();
        // Passing all eight floors reaches the bottom plate, which ends the run as a win.
        FallThrough(8);
        RunUntil(() => Model.gameover);

        LobbyWindow lobby = Find<LobbyWindow>();
        Assert.True(Model.win);
        Assert.Equal(2, Model.currentLevel);
        Assert.True(lobby.nextLevelBack.activeSelf);
        Assert.Equal(LocalLanguage.GetText(5), lobby.gameOverTips.text);
        Assert.Contains("AudioSource.Play: victory", Output);
        // The next level, 2, is saved under save_key_0 and the score of 36 under save_key_1.
        Assert.Contains("save_key_0=2", File.ReadAllText(prefs));
        Assert.Contains("save_key_1=36", File.ReadAllText(prefs));
        Program.Tap("restart");

        Assert.Equal(36, Model.sumScore);
        Assert.Equal("2", Model.levelConfig.id);
        Assert.Equal("2", lobby.currentLevel.text);
        // Level 2 is random, so only its floor count range is checked.
        Assert.InRange(Model.levelFloor, 10, 12);
        Assert.False(lobby.nextLevelBack.activeSelf);
    }

    [Fact]
    public void BeatingTheLastLevelReplaysTheOneBefore()
    {
        if (Isolated()) return;
        // The prefs start with level 5 saved, so Start plays level 5.
        string prefs = Boot("save_key_0=5");
        Program.Tap("start");
        WinLevel();
        Program.Tap("restart");
        Assert.Equal("6", Model.levelConfig.id);

        WinLevel();
        // Winning level 6 leaves the saved level at 5, and Restart loads level 5 again.
        Assert.Contains("save_key_0=5", File.ReadAllText(prefs));
        Program.Tap("restart");
        Assert.Equal("5", Model.levelConfig.id);
        Assert.Equal("5", Find<LobbyWindow>().currentLevel.text);
    }
}
