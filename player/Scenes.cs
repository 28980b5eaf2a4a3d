// The two scenes of the game, built in code as the Unity scenes would hold them.
using UnityEngine;

public static class Scenes
{
    public const string Boot = "scn_boot";
    public const string Game = "scn_game";

    public static void Register()
    {
        EngineHost.RegisterScene(Boot, BuildBoot);
        EngineHost.RegisterScene(Game, BuildGame);
    }

    /// <summary>scn_boot: the Boot object and the boot-time managers.</summary>
    public static void BuildBoot()
    {
        AddGamePool();
    }

    /// <summary>The pool of game objects, kept across scene loads.</summary>
    public static GamePool AddGamePool()
    {
        GameObject go = new GameObject("GamePool");
        go.AddComponent<DontDestroyOnLoad>();
        return go.AddComponent<GamePool>();
    }

    /// <summary>scn_game: FlowManager with the menus and popups, and the game.</summary>
    public static void BuildGame()
    {
    }
}
