// The host: does the engine's part. Starts the ad service stand-in and points the game's downloads at it,
// registers the scenes and prefabs, loads "logo", then plays the commands read from standard input and prints
// the trace of what a player would see and hear.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Environment.SetEnvironmentVariable("http_proxy", AdServer.ProxyUrl);
        Application.logMessageReceived += (line, stack, type) => Console.WriteLine("[{0,7:F2}] {1}", Time.time, line);
        Scenes.Register();
        SceneManager.LoadScene("logo");
        EngineLoop.Frame();

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            switch (word[0])
            {
                case "wait":
                    EngineLoop.Run(float.Parse(word[1], CultureInfo.InvariantCulture));
                    break;
                case "tap":
                case "hold":
                    GameObject target = GameObject.Find(word[1]);
                    if (target == null) Console.WriteLine("no object " + word[1]);
                    else if (word[0] == "tap") Scenes.Tap(target);
                    else Scenes.Hold(target);
                    break;
                case "release":
                    Scenes.Release();
                    break;
                case "touch":
                    Scenes.Touch(new Vector2(float.Parse(word[1], CultureInfo.InvariantCulture), float.Parse(word[2], CultureInfo.InvariantCulture)));
                    break;
                case "key":
                    Input.Key(KeyCode.Escape, true);
                    EngineLoop.Frame();
                    Input.Key(KeyCode.Escape, false);
                    EngineLoop.Frame();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("commands: wait S, tap NAME, hold NAME, release, touch X Y, key escape, quit");
                    break;
            }
        }
    }
}
