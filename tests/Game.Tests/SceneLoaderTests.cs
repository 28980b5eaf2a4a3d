/*
 * Checks that SceneLoader runs queued requests one at a time. A load, an unload and a second load
 * issued together each call back only once their own scene is in place or gone.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneLoaderTests : EngineTest
{
    [Fact]
    public void LoadsAndUnloadsRunOneAtATimeAndCallBackWhenTheirSceneIsDone()
    {
        EngineHost.RegisterScene("scn_a", () => new GameObject("A"));
        EngineHost.RegisterScene("scn_b", () => new GameObject("B"));
        BootGame();
        SceneLoader loader = SceneLoader.Instance;
        List<string> done = new List<string>();

        loader.Load("scn_a", true, () => done.Add("loaded a, b there: " + (GameObject.Find("B") != null)));
        loader.Unload("scn_a", () => done.Add("unloaded a, a there: " + (GameObject.Find("A") != null)));
        loader.Load("scn_b", true, () => done.Add("loaded b, b there: " + (GameObject.Find("B") != null)));
        Frames(10);

        // B is still missing when A's callback runs, which shows the second load waited. The order
        // of the last two callbacks is not asserted.
        Assert.Equal("loaded a, b there: False", done[0]);
        Assert.Equal(3, done.Count);
        Assert.Contains("unloaded a, a there: False", done);
        Assert.Contains("loaded b, b there: True", done);
    }
}
