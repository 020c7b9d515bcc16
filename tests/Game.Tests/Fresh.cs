using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and an empty save folder of its own.
public abstract class Fresh
{
    protected Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        Engine.reset();
    }

    protected static CUser user { get { return CSingleton<CUserManager>.Instance.owner; } }

    /// A new user with the tables loaded, as the start does before the UI.
    protected static void load_data()
    {
        user.initialize(CSingleton<CSaveFileManager>.Instance.load());
        CSingletonMonobehaviour<CTableManager>.Instance.initialize();
    }
}
