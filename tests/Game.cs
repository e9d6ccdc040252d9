using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene of the start on a fresh engine, with its own persistent data folder.</summary>
static class Game
{
    static bool registered;

    /// <summary>A fresh engine with an empty persistent data folder, whose path it returns.</summary>
    public static string Fresh()
    {
        if (!registered) Scenes.Register();
        registered = true;
        Simulation.Reset();
        string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = data;
        return data;
    }

    /// <summary>Loads the scene as the start does; built runs after the scene's Awake, before its Start.</summary>
    public static string Load(string scene, Action built = null)
    {
        string data = Fresh();
        Simulation.LoadScene(scene);
        built?.Invoke();
        Simulation.Frame();
        return data;
    }

    /// <summary>Collects the log lines while it runs.</summary>
    public static System.Collections.Generic.List<string> Log(Action run)
    {
        var lines = new System.Collections.Generic.List<string>();
        Application.LogCallback keep = (text, stack, type) => lines.Add(text);
        Application.logMessageReceived += keep;
        try { run(); }
        finally { Application.logMessageReceived -= keep; }
        return lines;
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    public static T Private<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
