using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene of the start on a fresh engine, with its own persistent data folder.</summary>
static class Game
{
    static bool registered;

    /// <summary>The port on this machine that every HTTP request goes to, as to a proxy; nothing
    /// listens there unless a test does.</summary>
    public static readonly int ProxyPort = FreePort();

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>A fresh engine with an empty persistent data folder, whose path it returns.</summary>
    public static string Fresh()
    {
        if (!registered)
        {
            Scenes.Register();
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ProxyPort);
        }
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

    /// <summary>The alpha of the texture that the last GUI pass drew in that grey (1 white, 0
    /// black), or null if none.</summary>
    public static float? Overlay(float grey)
    {
        foreach (var d in Simulation.Drawn()) if (d.text == null && d.color.r == grey) return d.color.a;
        return null;
    }

    public static T Private<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
