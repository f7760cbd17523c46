using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a fresh game (no objects, no singletons) over its own data folder.
/// </summary>
public static class Game
{
    public static string Reset(string dataDir = null)
    {
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            UnityEngine.Object.Destroy(o);
        }
        foreach (Type t in typeof(ShooterData).Assembly.GetTypes())
        {
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (!b.ContainsGenericParameters)
                {
                    FieldInfo f = b.GetField("sInstance", BindingFlags.Static | BindingFlags.NonPublic);
                    if (f != null)
                    {
                        f.SetValue(null, null);
                    }
                }
            }
        }
        Time.timeScale = 1f;
        dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "shooter-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable(ShooterData.DATA_DIR, dataDir);
        return dataDir;
    }

    /// <summary>Plays frames of the given length.</summary>
    public static void Frames(int count, float delta = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            Application.RunFrame(delta);
        }
    }
}
