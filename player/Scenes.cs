// The two scenes of the game, built in code as the Unity scenes would hold them.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;

public static class Scenes
{
    /// <summary>
    /// Scene names that Register pairs with their builders through EngineHost.
    /// </summary>
    public const string Boot = "scn_boot";
    public const string Game = "scn_game";

    public static void Register()
    {
        EngineHost.RegisterScene(Boot, BuildBoot);
        EngineHost.RegisterScene(Game, BuildGame);
    }

    public const string UnlockEndlessProduct = "com.studio.ringmerge.unlock_endless";
    public const string RemoveAdsProduct = "com.studio.ringmerge.remove_ads";

    /// <summary>The endless product's asset, which both scenes hold.</summary>
    private static IAPData _unlockEndless;

    /// <summary>scn_boot: the Boot object and the boot-time managers, one object each.</summary>
    public static void BuildBoot()
    {
        // The boot object gets the Localization text asset from Resources and a timeout of 5
        // seconds.
        new GameObject("Boot").AddComponent<Boot>()
            .Set("_localizationFile", Resources.Load<TextAsset>("Localization"))
            .Set("_timeout", 5f);
        Manager<Profile>();
        Manager<LiveBalancingManager>();
        Manager<AdsManager>();
        Manager<SocialManager>();
        Manager<FacebookManager>();
        // Only BuildBoot assigns _unlockEndless, and BuildGame hands it to the main menu. The boot
        // scene must therefore be built before the game scene, or the menu gets null.
        _unlockEndless = Product(UnlockEndlessProduct, false);
        // Two non-consumable products; only the remove-ads one is flagged to remove ads.
        IAPManager iap = Manager<IAPManager>().Set("_iapDataArray", new[] { _unlockEndless, Product(RemoveAdsProduct, true) });
        // The listener sits on the IAPManager's object and gets the same endless asset instance
        // that the array holds.
        iap.gameObject.AddComponent<IAPListener>().Set("_unlockEndlessIAPData", _unlockEndless);
        Manager<LocalNotificationsManager>();
        Manager<SceneLoader>();
        Manager<TimeManager>();
        // The snapshots and groups below are all made on this one mixer.
        AudioMixer mixer = new AudioMixer("Master");
        Manager<AudioManager>()
            .Set("_mixer", mixer)
            .Set("_gameSnapshot", new AudioMixerSnapshot(mixer, "Game"))
            .Set("_menuSnapshot", new AudioMixerSnapshot(mixer, "Menu"))
            .Set("_pauseSnapshot", new AudioMixerSnapshot(mixer, "Pause"))
            .Set("_transitionDuration", 0.5f);
        // Each clip is 30 * 44100 = 1,323,000 samples at 44100 Hz, so 30 seconds long, in 2
        // channels and not streamed.
        Manager<MusicPlayer>()
            .Set("_clips", new[] { AudioClip.Create("music_1", 30 * 44100, 2, 44100, false), AudioClip.Create("music_2", 30 * 44100, 2, 44100, false) })
            .Set("_musicGroup", new AudioMixerGroup(mixer, "Music"));
        Manager<SFXPlayer>()
            .Set("_gameGroup", new AudioMixerGroup(mixer, "Game"))
            .Set("_menuGroup", new AudioMixerGroup(mixer, "Menu"));
        AddGamePool();
    }

    /// <summary>
    /// Each manager gets its own object named after its type, such as "AdsManager", and the new
    /// component is returned.
    /// </summary>
    private static T Manager<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    private static IAPData Product(string id, bool removesAds)
    {
        IAPData data = ScriptableObject.CreateInstance<IAPData>();
        data.name = id;
        data.ProductID = id;
        data.ProductType = ProductType.NonConsumable;
        data.RemovesAds = removesAds;
        return data;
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
        FlowManager flow = Screens.Build(_unlockEndless);
        // The game is made after the screens because Board takes the HUD. The main and results
        // menus are then given the same game instance.
        Game game = Board.Build(null, flow.GameHud);
        flow.MenuMain.Set("_game", game);
        flow.MenuResults.Set("_game", game);
    }
}
