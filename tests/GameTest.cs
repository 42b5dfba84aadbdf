using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's singletons and the engine live for the process, so each test runs again in a fresh
/// load of the game's assemblies, where it boots its own game.
/// </summary>
public abstract class GameTest
{
    private static readonly string[] own = { "Game", "Stubs", "Example", "Tests" };

    private StringWriter output;

    /// <summary>
    /// True in the test as xunit starts it, once the fresh copy has run it.
    /// </summary>
    protected bool Isolated([CallerMemberName] string test = null)
    {
        if (AssemblyLoadContext.GetLoadContext(GetType().Assembly) != AssemblyLoadContext.Default)
        {
            output = new StringWriter();
            Console.SetOut(output);
            return false;
        }
        Type type = new Fresh().LoadFromAssemblyPath(GetType().Assembly.Location).GetType(GetType().FullName);
        TextWriter console = Console.Out;
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            type.GetMethod(test).Invoke(Activator.CreateInstance(type), null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            Console.SetOut(console);
            CultureInfo.CurrentCulture = culture;
        }
        return true;
    }

    protected static DataModel Model
    {
        get { return SingleInstance<DataModel>.Instance; }
    }

    protected static Transform Tower
    {
        get { return UnityEngine.Object.FindObjectsOfType<Tower>()[0].trans; }
    }

    protected static T Find<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>()[0];
    }

    /// <summary>
    /// Boots the example's scene on a PlayerPrefs file of its own. Level 1 is the fixed-layout
    /// level, whose every gap lies at 240 degrees of the tower and every danger piece at 60.
    /// </summary>
    protected static string Boot(string saved = "")
    {
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        File.WriteAllText(prefs, saved);
        Engine.PrefsFile = prefs;
        Program.Boot();
        return prefs;
    }

    /// <summary>
    /// Drags until the tower's angle brings that angle of the tower under the ball, which hangs
    /// at 180 degrees from the axis.
    /// </summary>
    protected static void Under(float towerAngle)
    {
        Program.Drag((180 - towerAngle - Tower.localEulerAngles.y) / -0.6f);
    }

    protected static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 2000, "the game never got there");
            Engine.Step();
        }
    }

    /// <summary>
    /// Starts and lets the ball fall through the gaps of the first floors.
    /// </summary>
    protected static void FallThrough(int floors)
    {
        Program.Tap("start");
        UnityEngine.Object.Destroy(GameObject.Find("luobo"));
        Under(240);
        RunUntil(() => Model.falledFloor == floors);
    }

    /// <summary>
    /// Turns each floor's gap under the ball until the bottom plate wins the level.
    /// </summary>
    protected static void WinLevel()
    {
        Program.Run(1);
        while (!Model.gameover)
        {
            Transform column = Tower.Find("columns").GetChild((int)Math.Round(-Model.ruler.First.Value / 1.8f));
            Under(column.GetChild(1).localEulerAngles.y + 30 * (Placeholder.GapWedge(Model.floorNames[0]) + 1));
            int passed = Model.falledFloor;
            RunUntil(() => Model.falledFloor > passed || Model.gameover || Model.ruler.Count == 0);
            if (Model.ruler.Count == 0)
            {
                RunUntil(() => Model.gameover);
            }
        }
        Assert.True(Model.win);
    }

    /// <summary>
    /// What the game and the stand-ins printed since the test began.
    /// </summary>
    protected string Output
    {
        get { return output.ToString(); }
    }

    protected int Count(string printed)
    {
        return Regex.Matches(Output, Regex.Escape(printed)).Count;
    }

    private class Fresh : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return Array.IndexOf(own, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }
}
