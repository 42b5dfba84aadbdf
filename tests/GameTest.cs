using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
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

    /// <summary>
    /// What the game and the stand-ins printed since the test began.
    /// </summary>
    protected string Output
    {
        get { return output.ToString(); }
    }

    private class Fresh : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return Array.IndexOf(own, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }
}
