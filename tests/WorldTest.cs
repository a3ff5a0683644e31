using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, with its own PlayerPrefs folder and a fixed Random seed.
/// </summary>
public abstract class WorldTest
{
    protected WorldTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
        Host.Reset();
        UnityEngine.Random.InitState(1);
    }
}
