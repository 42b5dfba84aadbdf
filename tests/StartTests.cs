/*
 * Checks the state right after Boot and the first inputs: the lobby labels, the eight floors of
 * level 1 with their colours, the ball waiting at its start height, tower turning by drag, and
 * hiding and showing the lobby. Each test reads results through Find, Model and Tower rather than
 * through return values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartUpOpensTheLobbyAndBuildsTheLevel()
    {
        if (Isolated()) return;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        Boot();

        LobbyWindow lobby = Find<LobbyWindow>();
        Assert.Equal("Tap to start", lobby.coverBg.transform.GetComponentsInChildren<UILabel>()[0].text);
        Assert.Equal("Best:0", lobby.bestValue.text);
        Assert.Equal("1", lobby.currentLevel.text);
        Assert.Equal("2", lobby.nextLevel.text);
        Assert.True(lobby.coverBg.activeSelf);
        Assert.Contains("AudioSource.Play: back", Output);
        FloorAnimator[] floors = UnityEngine.Object.FindObjectsOfType<FloorAnimator>();
        Assert.Equal(8, floors.Length);
        Assert.Equal(new[] { "101", "102", "103", "104", "105", "106", "107", "108" }, Model.floorNames);
        Color safe = Model.safeColors[Model.colorIndex];
        // Every safe-tagged piece of a floor takes the safe colour chosen by colorIndex.
        Assert.All(floors[3].GetComponentsInChildren<MeshRenderer>().Where(r => r.tag == "safe"), r => Assert.Equal(safe, r.materials[0].color));
        Assert.Equal(Model.towerColors[Model.colorIndex], Tower.Find("columns").GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials[0].color);
        // The background must be tinted, not left white.
        Assert.NotEqual(Color.white, Find<Background>().render.materials[0].color);
    }

    [Fact]
    public void StartButtonDropsTheCoverAndSetsTheBallGoing()
    {
        if (Isolated()) return;
        Boot();
        Program.Run(10);
        // Ten frames without Start leave the ball at 8.3, so nothing falls before the tap.
        Assert.Equal(8.3f, GameObject.Find("Battle/Ball").transform.localPosition.y);

        Program.Tap("start");
        Program.Run(3);

        Assert.True(Find<Ball>().enabled);
        Assert.False(Find<LobbyWindow>().coverBg.activeSelf);
        Assert.True(GameObject.Find("Battle/Ball").transform.localPosition.y < 8.3f);
    }

    [Fact]
    public void DraggingTurnsTheTower()
    {
        if (Isolated()) return;
        Boot();
        Program.Drag(50);
        // A drag before Start leaves the tower at 0 degrees.
        Assert.Equal(0f, Tower.localEulerAngles.y);

        Program.Tap("start");
        Program.Drag(50);
        Program.Drag(-20);

        // A net drag of +30 must leave the tower at -18 degrees, to three decimal places.
        Assert.Equal(-18f, Tower.localEulerAngles.y, 3);
    }

    [Fact]
    public void WindowsAreShownHiddenAndShownAgain()
    {
        if (Isolated()) return;
        Boot();
        LobbyWindow lobby = Find<LobbyWindow>();
        Program.Tap("start");

        SingleInstance<WindowsManger>.Instance.Hide("LobbyWindow");
        Assert.False(lobby.gameObject.activeSelf);
        // Hiding the lobby clears the score delegate, and it stays null after the window is shown
        // again.
        Assert.Null(Model.scoreDelegate);
        SingleInstance<WindowsManger>.Instance.Show("LobbyWindow");

        Assert.True(lobby.gameObject.activeSelf);
        // Show reuses the hidden window rather than making a second one, and keeps it under the UI
        // camera.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<LobbyWindow>());
        Assert.False(lobby.coverBg.activeSelf);
        Assert.Null(Model.scoreDelegate);
        Assert.Equal(UICamera.mainCamera.transform, lobby.transform.parent);
    }
}
