using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene and one clock, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test a first run of the game: an empty scene, a fresh clock, the game's static state
/// as a new process has it, and a persistent data folder of its own.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Relaunch();
        AlleTro.Bridge.Calls.Clear();
    }

    /// <summary>
    /// Starts the game again on the same saved data: the scene is emptied, unsaved preferences are
    /// lost and every static field of the game's own types goes back to its first value.
    /// </summary>
    protected static void Relaunch()
    {
        Host.Reset();
        foreach (Type type in typeof(GSLoader).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
            type.TypeInitializer?.Invoke(null, null);
        }
    }

    /// <summary>Steps frames until the condition holds, giving work off the main thread time to finish.</summary>
    protected static void StepUntil(Func<bool> condition)
    {
        for (int i = 0; i < 1000 && !condition(); i++)
        {
            Host.Step();
            Thread.Sleep(5);
        }
        Assert.True(condition(), "the condition never held");
    }

    public virtual void Dispose() => Host.Reset();
}
