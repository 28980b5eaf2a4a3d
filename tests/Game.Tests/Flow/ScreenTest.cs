/*
 * Checks scene loading through the screen manager, and the splash screen, by reading the list of
 * loaded scenes in load order after each step. Scenes are registered with EngineHost by name, each
 * with a builder that makes its root object. StartFlow boots the flow with a boot asset whose
 * always-loaded scenes the manager must keep, and Frames advances the engine so that queued loads
 * and unloads take effect. The splash tests build a scene whose roots are shown one at a time,
 * with fades on a full-screen cover, before the next scene loads.
 */
using System.Linq;
using DG.Tweening;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The screen manager's scene loads and the splash screen.</summary>
public class ScreenTest : FlowTest
{
    private static string[] Scenes
    {
        // Built fresh from SceneManager on each read and kept in load order, so the asserts check
        // order as well as membership.
        get { return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray(); }
    }

    [Fact]
    public void TheScreenManagerLoadsSingleOrAdditiveOnceOrAgainAndKeepsTheAlwaysLoadedScenes()
    {
        foreach (string name in new[] { "screen-a", "screen-b", "screen-always" })
        {
            EngineHost.RegisterScene(name, () => new GameObject(name + "-root"));
        }
        BootSequenceData boot = ScriptableObject.CreateInstance<BootSequenceData>();
        // screen-always is the one scene this boot data marks as always loaded.
        boot.SceneResources = new[] { new SceneResource { _name = "screen-always" } };
        boot.GlobalEventDispatchers = new DispatcherResource[0];
        StartFlow(boot, true);
        ScreenManagerAPI api = new GameObject("Api").AddComponent<ScreenManagerAPI>();
        // The API object must survive the single-mode load of screen-b further down.
        Object.DontDestroyOnLoad(api);
        Frames(1);

        // A path with a folder and an extension names the same scene as its bare name, which is
        // why the IfNotLoaded call that follows adds nothing.
        api.LoadAdditive("Scenes/screen-a.unity");
        Frames(1);
        api.LoadAdditiveIfNotLoaded("screen-a");
        Frames(1);
        Assert.Equal(new[] { "flow-first", "[Lorrorio.Flow]", "screen-always", "screen-a" }, Scenes);
        // A plain additive load adds a second copy even when one exists, while
        // LoadSingleIfNotLoaded sees that screen-a is loaded and does nothing.
        api.LoadAdditive("screen-a");
        api.LoadSingleIfNotLoaded("screen-a");
        Frames(1);
        Assert.Equal(2, Scenes.Count(s => s == "screen-a"));
        // Unloading by name removes one copy and leaves the other.
        api.Unload("screen-a");
        Frames(1);
        Assert.Single(Scenes, s => s == "screen-a");

        // LoadSingle drops flow-first and screen-a but keeps the flow scene and screen-always. The
        // unload and the extra load of screen-always are both refused with a log line each, which
        // is what the count of 2 checks.
        api.LoadSingle("screen-b");
        api.Unload("screen-always");
        ScreenManager.Load("screen-always", LoadSceneMode.Additive);
        Frames(1);
        Assert.Equal(new[] { "[Lorrorio.Flow]", "screen-always", "screen-b" }, Scenes);
        Assert.True(GameObject.Find("screen-b-root"));
        Assert.Equal(2, EngineHost.Log.Count(l => l.Contains("always loaded scene")));
        api.Unload("screen-b");
        Frames(1);
        Assert.Equal(new[] { "[Lorrorio.Flow]", "screen-always" }, Scenes);
    }

    [Fact]
    public void WithoutTheScreenManagerItsCallsOnlyWarn()
    {
        // With no boot data, StartFlow runs without a screen manager, so both calls log a warning
        // and change no scene.
        StartFlow();
        ScreenManager.Load("screen-a", LoadSceneMode.Additive);
        ScreenManager.Unload("flow-first");
        Frames(1);
        Assert.Equal(new[] { "flow-first", "[Lorrorio.Flow]" }, Scenes);
        Assert.Equal(2, EngineHost.Log.Count(l => l.Contains("ScreenManager hasn't been enabled")));
    }

    private static SplashScreen.Fade Fade
    {
        // Half a second each way, linear, to and from opaque black.
        get { return new SplashScreen.Fade { _time = 0.5f, _ease = Ease.Linear, _color = new Color(0f, 0f, 0f, 1f) }; }
    }

    /// <summary>A splash scene with its logos (null entries are skipped), shown 1 s each, then the scene "after".</summary>
    private void LoadSplash(params string[] logos)
    {
        EngineHost.RegisterScene("after", () => new GameObject("After"));
        EngineHost.RegisterScene("splash", () =>
        {
            Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            SplashScreen splash = new GameObject("Splash", typeof(RectTransform)).AddComponent<SplashScreen>();
            splash.transform.SetParent(canvas, false);
            // Null logo names stay as null entries in Roots, and the splash has to skip them.
            splash.Roots = logos.Select(n => n == null ? null : Ui(n, splash.transform, new Vector2(300f, 300f))).ToArray();
            splash.Set("_nextScene", new SceneField().Set("_name", "after")).Set("_fadeIn", Fade).Set("_fadeOut", Fade);
            // Moved to first sibling so that it draws behind the logos.
            Ui("Backdrop", splash.transform, new Vector2(2000f, 2000f), typeof(Image)).transform.SetAsFirstSibling();
        });
        SceneManager.LoadScene("splash");
        Frames(1);
    }

    private static string Showing
    {
        // Only active objects named Logo... count, joined by commas, so two logos shown at once
        // would appear as both names.
        get { return string.Join(",", Object.FindObjectsOfType<RectTransform>().Where(t => t.name.StartsWith("Logo") && t.gameObject.activeSelf).Select(t => t.name)); }
    }

    private static float Cover
    {
        get { return R(GameObject.Find("Fader").GetComponent<RawImage>().color.a); }
    }

    [Fact]
    public void TheSplashShowsEachRootInTurnWithFadesThenLoadsTheNextScene()
    {
        LoadSplash("Logo1", "Logo2");
        // Right after the load the first logo shows and the cover is fully clear.
        Assert.Equal(("Logo1", 0f), (Showing, Cover));
        // The cover rises over Logo1 before the swap and falls over Logo2 after it, so the logo
        // changes while the screen is mostly covered.
        Frames(38);
        Assert.Equal("Logo1", Showing);
        Assert.InRange(Cover, 0.3f, 0.9f);
        Frames(15);
        Assert.Equal("Logo2", Showing);
        Assert.InRange(Cover, 0.1f, 0.7f);
        Frames(15);
        Assert.Equal(("Logo2", 0f), (Showing, Cover));
        // After the last logo, the next scene is loaded additively while splash is still present;
        // splash is unloaded only some frames later.
        Frames(30);
        Assert.Equal(new[] { "splash", "[Lorrorio.Flow]", "after" }, Scenes);
        Frames(20);
        Assert.Equal(new[] { "[Lorrorio.Flow]", "after" }, Scenes);
    }

    [Fact]
    public void AClickSkipsToTheNextRootButNotDuringAFade()
    {
        LoadSplash("Logo1", "Logo2", "Logo3");
        Transform splash = GameObject.Find("Splash").transform;
        // The first click, five frames in, starts the fade to the next root. The second click
        // comes during that fade and is ignored, so 35 frames later only one step has been taken.
        Frames(5);
        ClickAt(At(splash));
        Frames(5);
        ClickAt(At(splash));
        Frames(35);
        Assert.Equal(("Logo2", 0f), (Showing, Cover));
        ClickAt(At(splash));
        Frames(35);
        Assert.Equal(("Logo3", 0f), (Showing, Cover));
        // Skipping to the last root leaves the next scene unloaded for now.
        Assert.Equal(new[] { "splash", "[Lorrorio.Flow]" }, Scenes);
    }

    [Fact]
    public void ANullFirstRootIsSkippedAndTheNextShowsAtOnce()
    {
        LoadSplash(null, "Logo1");
        // The null first entry is skipped, so Logo1 is up at once with no cover.
        Assert.Equal(("Logo1", 0f), (Showing, Cover));
    }
}
