/*
 * Checks the settings window against the lobby and the prefs file: the music and sound switches,
 * the three language toggles and the values a fresh LocalStoreManager reads back. Each toggle is
 * tapped by name and its result is read both from the widgets and from the saved key, save_key_5
 * for music, save_key_6 for sound and save_key_4 for language. The last test points
 * Engine.PrefsFile at files written here, or at new ones, and calls Init again.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void MusicAndSoundSwitchOffAndAreSaved()
    {
        if (Isolated()) return;
        string prefs = Boot();
        LobbyWindow lobby = Find<LobbyWindow>();
        Assert.True(lobby.sound.isPlaying);

        Program.Tap("setting");
        Assert.True(lobby.settingWindow.activeSelf);
        Program.Tap("music");
        Assert.False(lobby.sound.isPlaying);
        Assert.False(lobby.settingBehavior.musicChoosed.activeSelf);
        Assert.Contains("save_key_5=0", File.ReadAllText(prefs));
        Program.Tap("music");
        Assert.True(lobby.sound.isPlaying);
        // Music ends off, and turning sound off as well stops the landing sound in the run that
        // follows.
        Program.Tap("music");
        Program.Tap("sound");
        Program.Tap("back");

        Assert.False(lobby.settingWindow.activeSelf);
        Assert.Contains("save_key_6=0", File.ReadAllText(prefs));
        Program.Tap("start");
        RunUntil(() => Output.Contains("Shake(1)"));
        Assert.DoesNotContain("Play: normalcollider", Output);
    }

    [Fact]
    public void LanguageTogglesSwitchEveryLabelAndAreSaved()
    {
        if (Isolated()) return;
        // The culture is set before Boot so that the first language is chosen from it.
        CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        string prefs = Boot();
        LobbyWindow lobby = Find<LobbyWindow>();
        UILabel again = lobby.gameOver.transform.Find("restart/text").GetComponent<UILabel>();
        // The run is ended first so that the game-over labels exist to be switched.
        FallThrough(1);
        Under(60);
        RunUntil(() => Model.gameover);
        Assert.Equal("游戏失败", lobby.gameOverTips.text);
        Assert.Equal("再来一次", again.text);

        Program.Tap("setting");
        Program.Tap("english");
        Assert.Equal("Game over", lobby.gameOverTips.text);
        Assert.Equal("Play again", again.text);
        // The best score of 1 and 12% completed come from the death on the first floor.
        Assert.Equal("Best:1", lobby.bestValue.text);
        Assert.Equal("Completed: 12%", lobby.completedValue.text);
        Assert.False(lobby.settingBehavior.chinese.value);
        Assert.Contains("save_key_4=1", File.ReadAllText(prefs));

        // Tapping simpleChinese stores 2 and gives the same text that zh-TW selects in the test
        // below.
        Program.Tap("simpleChinese");
        Assert.Equal("遊戲失敗", lobby.gameOverTips.text);
        Assert.Contains("save_key_4=2", File.ReadAllText(prefs));
        Program.Tap("chinese");
        Assert.Equal("再来一次", again.text);
        Assert.Contains("save_key_4=0", File.ReadAllText(prefs));
    }

    [Fact]
    public void ProgressSavedInOneRunIsReadInTheNext()
    {
        if (Isolated()) return;
        string prefs = Boot();
        FallThrough(1);
        Under(60);
        RunUntil(() => Model.gameover);
        Program.Tap("setting");
        Program.Tap("english");
        Program.Tap("back");

        Engine.PrefsFile = prefs;
        LocalStoreManager next = new LocalStoreManager();
        // The best score is cleared first, so the 1 read back must come from the file.
        Model.bestScore = 0;
        next.Init();
        Assert.Equal(1, Model.bestScore);
        Assert.Equal(1, Model.currentLevel);
        Assert.Equal(1, next.language);
        Assert.Equal(3, next.loginCount);
        Assert.Equal(1, next.shakeState);
        Assert.Equal(1, next.music);

        int[] languages = new int[3];
        string[] cultures = { "zh-CN", "en-US", "zh-TW" };
        for (int i = 0; i < 3; i++)
        {
            CultureInfo.CurrentCulture = new CultureInfo(cultures[i]);
            // Each culture gets a prefs file that has not been written, so Init picks the language
            // from the culture alone: zh-CN gives 0, en-US 1 and zh-TW 2.
            Engine.PrefsFile = prefs + i;
            next.Init();
            languages[i] = next.language;
        }
        Assert.Equal(new[] { 0, 1, 2 }, languages);
        Assert.Equal(2, next.loginCount);
    }
}
