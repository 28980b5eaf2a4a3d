// The start: does the part of the Unity player. It builds the scenes in code, loads scn_boot, steps frames at a
// fixed 1/30 s and reads one command a line (standard input, or the file named by the first argument).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        string dataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        if (string.IsNullOrEmpty(dataFolder))
        {
            dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
        }
        Start(dataFolder, Environment.GetEnvironmentVariable("GAME_PLATFORM"));
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!Run(line))
            {
                return 0;
            }
        }
        Run("quit");
        return 0;
    }

    /// <summary>A fresh engine on the data folder and platform, then the boot.</summary>
    public static void Start(string dataFolder, string platform = null)
    {
        EngineHost.Reset(dataFolder);
        if (!string.IsNullOrEmpty(platform))
        {
            Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform, true);
        }
        Boot();
    }

    /// <summary>Registers the game's scenes and loads scn_boot, as the Unity player does at start.</summary>
    public static void Boot()
    {
        Scenes.Register();
        SceneManager.LoadScene(Scenes.Boot);
        EngineHost.Step(FrameTime);
    }

    /// <summary>Runs one command; false once the application has quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(Number(words, 1, 0f), FrameTime);
                break;
            case "tap":
                Vector2 at = words.Length >= 3 ? new Vector2(Number(words, 1, 0f), Number(words, 2, 0f)) : new Vector2(Screen.width / 2f, Screen.height / 2f);
                int held = Mathf.Max(1, Mathf.RoundToInt(Number(words, 3, 0f) / FrameTime));
                EngineHost.Tap(at, held);
                EngineHost.Run((held + 1) * FrameTime, FrameTime);
                break;
            case "click":
                if (!EngineHost.Click(string.Join(" ", words, 1, words.Length - 1)))
                {
                    Console.WriteLine("> no active object named '" + string.Join(" ", words, 1, words.Length - 1) + "'");
                }
                EngineHost.Step(FrameTime);
                break;
            case "key":
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                EngineHost.Run(2 * FrameTime, FrameTime);
                break;
            case "pause":
                EngineHost.PauseApplication(true);
                break;
            case "resume":
                EngineHost.PauseApplication(false);
                EngineHost.Step(FrameTime);
                break;
            case "show":
                Console.Write(Show.Describe());
                break;
            case "quit":
                EngineHost.QuitApplication();
                return false;
            default:
                Console.WriteLine("> unknown command: " + words[0]);
                break;
        }
        return !EngineHost.QuitRequested;
    }

    private static float Number(string[] words, int index, float fallback)
    {
        return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : fallback;
    }
}
