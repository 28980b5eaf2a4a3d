/*
 * Checks the board pieces with objects built in code: the game pool that clones, parks and reuses
 * objects, the neighbour rules between slots, and a ball that shows its data, moves to its slot
 * and merges. Balls come from a BallData read from JSON, always red, on a prefab from the Prefabs
 * helper.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardTests : EngineTest
{
    private static BallData Data(int points, string caption = "", bool overlay = false)
    {
        return JsonUtility.FromJson<BallData>("{\"_points\":" + points + ",\"_caption\":\"" + caption + "\",\"_useOverlay\":" + (overlay ? "true" : "false")
            + ",\"_color\":{\"r\":1,\"g\":0,\"b\":0,\"a\":1},\"_characterSize\":0.5}");
    }

    private Ball NewBall(int points)
    {
        return Ball.Create(Prefabs.Ball(new AutoVFX[0]), Data(points));
    }

    [Fact]
    public void PoolClonesParksAndReusesByName()
    {
        GamePool pool = Scenes.AddGamePool();
        GameObject prefab = EngineHost.CreatePrefab("Thing");
        GameObject a = pool.Get(prefab);
        Assert.True(a.activeInHierarchy);
        Assert.Equal("Thing", a.name);
        Assert.Null(a.transform.parent);

        pool.Free(a);
        Assert.False(a.activeSelf);
        // Freeing parks the object inactive under the pool, where the next Get for the same prefab
        // finds it again.
        Assert.Equal(pool.transform, a.transform.parent);
        Assert.Same(a, pool.Get(prefab));

        GameObject stranger = new GameObject("Stranger");
        pool.Free(stranger);
        Frames(1);
        // An object the pool never made is destroyed rather than parked, which the engine's
        // overloaded == shows as null after a frame.
        Assert.True(stranger == null);
    }

    [Fact]
    public void SlotRulesFollowTheNeighbours()
    {
        Scenes.AddGamePool();
        // Slots wake once their neighbours are set, as in a scene.
        GameObject grid = new GameObject("Grid");
        grid.SetActive(false);
        Slot[] s = new Slot[5];
        for (int i = 0; i < s.Length; ++i)
        {
            s[i] = SceneData.Child<Slot>(grid.transform, "Slot" + i);
            s[i].transform.position = new Vector3(i, 0f, 0f);
        }
        Slot[] none = new Slot[0];
        s[0].Set("_highNeighbors", none).Set("_equalNeighbors", new[] { s[1] }).Set("_lowNeighbors", new[] { s[2], s[4] });
        s[1].Set("_highNeighbors", none).Set("_equalNeighbors", new[] { s[0] }).Set("_lowNeighbors", new[] { s[3] });
        s[3].Set("_highNeighbors", new[] { s[0], s[1] }).Set("_equalNeighbors", new[] { s[2] }).Set("_lowNeighbors", none);
        grid.SetActive(true);
        s[0].Assign(NewBall(2));
        s[1].Assign(NewBall(2));
        s[3].Assign(NewBall(4));

        List<Slot> matches = new List<Slot>();
        s[0].FillMatches(matches, NewBall(2));
        // Only s0 and s1 hold a 2-point ball like the one offered; s3 holds 4 and is left out.
        Assert.Equal(new[] { s[0], s[1] }, matches);

        // s0's empty low neighbours are s2 at x = 2 and s4 at x = 4, so from x = 5 s4 is nearer
        // and from x = 0 s2.
        Assert.Same(s[4], s[0].GetLowClosestEmptyNeighbor(new Vector3(5f, 0f, 0f)));
        Assert.Same(s[2], s[0].GetLowClosestEmptyNeighbor(Vector3.zero));
        // s1's only low neighbour, s3, holds a ball, so there is no empty one.
        Assert.Null(s[1].GetLowClosestEmptyNeighbor(Vector3.zero));

        Assert.Same(s[0], s[3].GetHighCascadingNeighbor());
        s[1].Assign(NewBall(8));
        // Both of s3's high neighbours first hold 2 points and s0 is returned; once s1 holds 8
        // points it is returned instead.
        Assert.Same(s[1], s[3].GetHighCascadingNeighbor());
        Assert.True(s[0].IsBorder());
        Assert.False(s[3].IsBorder());
    }

    [Fact]
    public void BallShowsItsDataMovesAndMerges()
    {
        Scenes.AddGamePool();
        AutoVFX mergeVFX = Prefabs.MergeVFX("MergeVFX");
        Ball ball = Ball.Create(Prefabs.Ball(new[] { mergeVFX }), Data(2, "2", true));
        TextMesh caption = ball.transform.Find("Caption").GetComponent<TextMesh>();
        Assert.Equal("2", caption.text);
        Assert.Equal(Color.red, ball.transform.Find("Colored").GetComponent<SpriteRenderer>().color);
        Assert.True(ball.transform.Find("Overlay").gameObject.activeSelf);

        Slot slot = new GameObject("Slot").AddComponent<Slot>();
        slot.transform.position = new Vector3(3f, 4f, 0f);
        // The world position is kept, so the ball starts at its old place and must travel to the
        // slot's (3, 4, 0).
        ball.transform.SetParent(slot.transform, true);
        ball.MoveToLocalZero(10f, true);
        Assert.True(ball.Animating);
        EngineHost.Run(2 * Prefabs.ClipLength + 0.5f + 0.2f);
        Assert.False(ball.Animating);
        Assert.Equal(slot.transform.position, ball.transform.position);

        ball.Merge(Data(4, "4"), 1);
        Frames(1);
        // The caption changes only after one clip length, not on the frame of the merge.
        Assert.Equal("2", caption.text);
        EngineHost.Run(Prefabs.ClipLength);
        Assert.Equal("4", caption.text);
        Assert.True(ball.Animating);
        Assert.False(ball.transform.Find("Overlay").gameObject.activeSelf);
        // The merge spawned one effect instance from the ball's effect list.
        Assert.Single(Object.FindObjectsOfType<AutoVFX>());
        EngineHost.Run(Prefabs.ClipLength + 0.1f);
        Assert.False(ball.Animating);
        // The merge effect goes back to the pool once its particles have died out.
        EngineHost.Run(1.5f);
        Assert.Empty(Object.FindObjectsOfType<AutoVFX>());
    }
}
