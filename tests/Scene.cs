using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
    /// lost, the wallets and the catalogue are read again, and the game's static events forget the
    /// handlers of destroyed objects.
    /// </summary>
    protected static void Relaunch()
    {
        Host.Reset();
        foreach (Type type in new[] { typeof(PiecesManager), typeof(TokensManager), typeof(Purchases.PurchasesManager),
                     typeof(MailSystem.MailSystemContainer), typeof(MailSystemCurrentReward) })
            type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        foreach (Type type in typeof(GSLoader).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.GetValue(null) is Delegate handlers)
                {
                    foreach (Delegate handler in handlers.GetInvocationList())
                        if (handler.Target is UnityEngine.Object owner && owner == null) handlers = Delegate.Remove(handlers, handler);
                    field.SetValue(null, handlers);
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

    /// <summary>Serves the folder with the sheet web service stand-in on a free loopback port; gives its address.</summary>
    protected static string Serve(string folder, out SheetServer server)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        server = new SheetServer(folder, url);
        return url;
    }

    /// <summary>Leaves these rows as the game's cached copy of the worksheet, as the last online answer would have.</summary>
    protected static void CacheSheet(string worksheet, string rows)
    {
        string cache = Path.Combine(Application.persistentDataPath, "Spreadsheets", "robber-data");
        Directory.CreateDirectory(cache);
        File.WriteAllText(Path.Combine(cache, worksheet + ".json"), rows);
        PlayerPrefs.SetString("SpreadsheetLastVersion", AppEventHandlerData.Instance.BundleVersion);
    }

    /// <summary>The sheets bundled with the game.</summary>
    protected static string BundledSheets => Path.Combine(Application.dataPath, "Resources", "Sheets");

    public virtual void Dispose() => Host.Reset();
}
