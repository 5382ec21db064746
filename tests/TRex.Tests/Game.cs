using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine with the host's scenes and prefabs, English, online, not bought, and the
/// game's downloads pointed at the ad service stand-in.
/// </summary>
public abstract class Game
{
    static Game()
    {
        Environment.SetEnvironmentVariable("http_proxy", AdServer.ProxyUrl);
        Scenes.Register();
    }

    protected Game()
    {
        EngineLoop.Reset();
        AppStore.SetPaidForTest(false);
        Application.systemLanguage = SystemLanguage.English;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    protected static void Run(float seconds) => EngineLoop.Run(seconds);

    /// <summary>Loads a scene as the game does and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.Frame();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static void Tap(string name) => Scenes.Tap(Find(name));
    protected static void Tap(GameObject go) => Scenes.Tap(go);
    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>How many trace lines are exactly this line.</summary>
    protected static int Count(string line) => EngineLoop.Log.Count(l => l == line);
    protected static bool Traced(string line) => EngineLoop.Log.Contains(line);

    /// <summary>Touches the screen beside the object and keeps the finger down.</summary>
    protected static void TouchBeside(GameObject go, float dx) =>
        Scenes.Touch(Camera.main.WorldToScreenPoint(go.transform.position + new Vector3(dx, 0, 0)));
}
