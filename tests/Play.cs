using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game scene as the start does, from empty prefs, and plays it through its commands.</summary>
public abstract class Play
{
    protected Play()
    {
        PlayerPrefs.UseFile(null);
        Random.InitState(7);
        Scenes.Register();
    }

    /// <summary>Loads the game scene; with seen, the comic and the tutorial are already done.</summary>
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

    protected static GameObject Find(string path) => Program.Find(path);
    protected static T Get<T>(string path) => Find(path).GetComponent<T>();
    protected static bool Click(string path) => Engine.Click(Find(path)) && Step();
    protected static string Text(string path) => Get<UILabel>(path).text;
    protected static bool Shown(string path) => Find(path).activeInHierarchy;
    protected static bool Enabled(string path) => Get<UIButton>(path).isEnabled;
    protected static void Wait(float seconds) => Engine.Run(seconds);
    protected static GameController Game => GameController.Instance;

    static bool Step()
    {
        Engine.Frame();
        return true;
    }
}
