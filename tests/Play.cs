using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game scene as the start does, from empty prefs, and plays it through the start's commands.</summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Quit();
        PlayerPrefs.UseFile(null);
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    /// <summary>Loads the game scene; with seen, the comic and the tutorial are over.</summary>
    protected static void Start(bool seen = true)
    {
        if (seen)
        {
            PlayerPrefs.SetInt("Comic", 1);
            PlayerPrefs.SetInt("Tutorial", 0);
        }
        Engine.LoadScene(1);
        Engine.Frame();
    }

    /// <summary>Quits and starts again on the saved prefs.</summary>
    protected static void Restart()
    {
        Engine.Quit();
        Engine.LoadScene(1);
        Engine.Frame();
    }

    protected static GameObject Find(string path) => Program.Find(path);
    protected static T Get<T>(string path) => Find(path).GetComponent<T>();
    /// <summary>A player's click, then one frame, as the start runs it; false when the object takes no touch.</summary>
    protected static bool Click(string path)
    {
        bool taken = Engine.Click(Find(path));
        Engine.Frame();
        return taken;
    }
    protected static string Text(string path) => Get<UILabel>(path).text;
    protected static bool Shown(string path) => Find(path) is GameObject go && go.activeInHierarchy;
    protected static bool Enabled(string path) => Get<UIButton>(path).isEnabled;
    protected static void Wait(float seconds) => Engine.Run(seconds);
    protected static GameController Game => GameController.Instance;

    /// <summary>What the game prints (sounds, videos, logs, exceptions) while it acts.</summary>
    protected static string Printed(Action act)
    {
        var old = Console.Out;
        var oldError = Console.Error;
        var text = new StringWriter();
        Console.SetOut(text);
        Console.SetError(text);
        try { act(); }
        finally { Console.SetOut(old); Console.SetError(oldError); }
        return text.ToString();
    }
}
