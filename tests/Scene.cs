using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene and one clock, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Gives each test an empty scene, a fresh clock and its own persistent data folder.</summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Host.Reset();
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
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
