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
        typeof(ShooterSceneParam).GetField("sParams", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Collections.Generic.Dictionary<string, ShooterSceneParam>());
        Time.timeScale = 1f;
        typeof(Application).GetProperty("isQuitting").SetValue(null, false);
        ResetClock();
        // A device has been up a while before a round ends: GameOver drops one within 10 s of 0.
        Application.RunFrame(10f);
        dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "shooter-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable(ShooterData.DATA_DIR, dataDir);
        return dataDir;
    }

    /// <summary>Each test starts from the same clock, and so from the same float rounding.</summary>
    public static void ResetClock()
    {
        typeof(Time).GetProperty("time").SetValue(null, 0f);
        typeof(Time).GetProperty("realtimeSinceStartup").SetValue(null, 0f);
        typeof(InputSoldierController).GetField("sLastHitTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
    }

    /// <summary>A fresh game started as the host starts it, on the main menu.</summary>
    public static void StartMain()
    {
        Reset();
        Host.Scenes.Register();
        Application.LoadLevel("ShooterMain");
        Host.Player.Run(1.5f);
    }

    /// <summary>A tap, then the time a player takes before the next one.</summary>
    public static void Tap(string name)
    {
        Assert.True(Host.Player.Tap(name), "not tappable: " + name);
        Host.Player.Run(0.6f);
    }

    public static void Back()
    {
        Host.Player.Back();
        Host.Player.Run(0.6f);
    }

    public static string State
    {
        get { return ShooterUIManager.Instance.currentStateName; }
    }

    public static string Text(string label)
    {
        return GameObjectPool.Instance.FindComponent<UILabel>(label).text;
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
