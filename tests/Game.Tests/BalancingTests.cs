/*
 * Checks the balancing data by filling LiveBalancingData from JSON text and asking it for levels,
 * balls, matches and help pages, and checks that the manager serves the shipped data after one
 * frame. The ball tests share one four-ball table and a fixed random seed, so the weighted draws
 * give stable shares.
 */
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using UnityEngine;
using Xunit;

public class BalancingTests : EngineTest
{
    /// <summary>Balancing data of the given JSON fields, read as the engine reads the shipped file.</summary>
    private static LiveBalancingData Data(string fields)
    {
        // FromJsonOverwrite fills the serialized fields named in the text and leaves all others at
        // their defaults.
        LiveBalancingData data = ScriptableObject.CreateInstance<LiveBalancingData>();
        JsonUtility.FromJsonOverwrite("{" + fields + "}", data);
        return data;
    }

    /// <summary>
    /// Four balls of 2, 4, 8 and 16 points with weights 3, 1, 1 and 0; only the first two are
    /// mandatory, and a repeat of the previous ball has its weight halved.
    /// </summary>
    private const string _balls = "\"_repeatWeightMultiplier\":0.5,\"_ballData\":["
        + "{\"_points\":2,\"_weight\":3,\"_mandatory\":true},{\"_points\":4,\"_weight\":1,\"_mandatory\":true},"
        + "{\"_points\":8,\"_weight\":1},{\"_points\":16,\"_weight\":0}]";

    [Fact]
    public void ManagerServesTheShippedDataOnceLoaded()
    {
        LiveBalancingManager manager = new GameObject("LiveBalancingManager").AddComponent<LiveBalancingManager>();
        // Right after AddComponent the manager is still updating and not yet initialized; one
        // frame completes the load.
        Assert.True(manager.IsUpdating);
        Assert.False(manager.IsInitialized);
        Frames(1);
        Assert.False(manager.IsUpdating);
        Assert.True(manager.IsInitialized);

        // The shipped values fit the callers: each ball merges into double its points, three make
        // the smallest match, and the first game's balls are real balls.
        LiveBalancingData data = manager.Data;
        BallData ball = data.GetBallData(0);
        Assert.Equal(2, ball.Points);
        // With the second argument true an index past the last ball gives null, so the loop stops
        // after the last ball.
        for (int i = 1; data.GetBallData(i, true) != null; ++i)
        {
            Assert.Equal(2 * ball.Points, data.GetBallData(i).Points);
            ball = data.GetBallData(i);
        }
        Assert.False(data.IsMatch(2));
        Assert.True(data.IsMatch(3));
        Assert.Equal(0, data.XPData.GetLevel(0));
        Assert.All(data.FtueGridBallDataIdx, idx => Assert.NotNull(data.GetBallData(idx, true)));
        Assert.NotEmpty(data.WalletStartValues);
    }

    [Fact]
    public void LevelsProgressAndStartLapsFollowXP()
    {
        LiveBalancingData data = Data("\"_endlessLevelRequired\":1,\"_xpData\":{\"_xpPerPoint\":0.1,\"_levels\":["
            + "{\"_xp\":0,\"_startLaps\":3},{\"_xp\":100,\"_startLaps\":4},{\"_xp\":300,\"_startLaps\":6}]}");
        XPData xp = data.XPData;
        Assert.Equal(2, xp.GetMaxLevel());
        // Levels start at 0, 100 and 300 XP; XP below the first threshold stays level 0 and XP
        // past the last stays at the top level.
        Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, new[] { -5, 99, 100, 299, 300, 5000 }.Select(xp.GetLevel));
        Assert.Equal(2, xp.GetVisualLevel(150));
        Assert.Equal(4, xp.GetXPLevelData(150).StartLaps);
        Assert.Equal(6, xp.GetNextXPLevelData(150).StartLaps);
        // 150 XP lies (150 - 100) / (300 - 100) = 0.25 of the way from level 1 to level 2.
        Assert.Equal(0.25f, xp.GetNextLevelProgress01(150));
        Assert.Equal(0f, xp.GetNextLevelProgress01(-5));
        // The last level is its own next level, full.
        Assert.Equal(6, xp.GetNextXPLevelData(400).StartLaps);
        Assert.Equal(1f, xp.GetNextLevelProgress01(400));

        Assert.False(data.IsEndlessUnlocked(99));
        Assert.True(data.IsEndlessUnlocked(100));
    }

    [Fact]
    public void BallsAreFoundByIndexClampedOrNull()
    {
        LiveBalancingData data = Data(_balls);
        Assert.Equal(4, data.GetBallData(1).Points);
        // Without the second argument the index is clamped: -1 gives the first ball (2 points) and
        // 9 the last (16 points).
        Assert.Equal(2, data.GetBallData(-1).Points);
        Assert.Equal(16, data.GetBallData(9).Points);
        Assert.Null(data.GetBallData(-1, true));
        Assert.Null(data.GetBallData(4, true));
        Assert.Equal(16, data.GetBallData(3, true).Points);

        Assert.Equal(2, data.GetBallDataIdx(data.GetBallData(2)));
        Assert.Equal(-1, data.GetBallDataIdx(null));
        Assert.Equal(-1, data.GetBallDataIdx(new BallData()));
    }

    [Fact]
    public void NextBallIsWeightedAndLimitedByTheHighestMade()
    {
        LiveBalancingData data = Data(_balls);
        List<WeightedValue<BallData>> buffer = new List<WeightedValue<BallData>>();
        // A fixed seed keeps the 4000 draws repeatable, so the 0.03 tolerances hold on every run.
        Random.InitState(7);

        // Share of each ball index in n draws.
        float[] Shares(BallData previous, int highestIdx)
        {
            float[] shares = new float[4];
            for (int i = 0; i < 4000; ++i)
            {
                shares[data.GetBallDataIdx(data.GetNextBallData(buffer, previous, highestIdx))] += 1f / 4000;
            }
            return shares;
        }

        // Only the mandatory balls until a ball above the third has been made; weight 0 never comes.
        float[] shares = Shares(null, 2);
        // With highest index 2 only the mandatory balls count: 3 / (3 + 1) = 0.75 for the first.
        Assert.Equal(0.75f, shares[0], 0.03f);
        Assert.Equal(0f, shares[2] + shares[3]);
        shares = Shares(null, 3);
        // At highest index 3 the third ball joins: 3 / 5 = 0.6 and 1 / 5 = 0.2, while the
        // zero-weight fourth never comes.
        Assert.Equal(0.6f, shares[0], 0.03f);
        Assert.Equal(0.2f, shares[2], 0.03f);
        Assert.Equal(0f, shares[3]);
        // The ball just drawn comes again at half its weight.
        shares = Shares(data.GetBallData(0), 0);
        // The first ball's weight 3 is halved to 1.5 against 1 for the second: 1.5 / 2.5 = 0.6.
        Assert.Equal(0.6f, shares[0], 0.03f);
    }

    [Fact]
    public void MatchesAndHelpPagesFollowTheirCounts()
    {
        LiveBalancingData data = Data("\"_matchData\":[{},{},{},{\"_isMatch\":true,\"_lapsAdded\":0},{\"_isMatch\":true,\"_increaseMultiplier\":true,\"_lapsAdded\":1}],"
            + "\"_ftuePages\":[{\"_game\":0,\"_page\":0},{\"_game\":2,\"_page\":1}]");
        Assert.False(data.IsMatch(-1));
        Assert.False(data.IsMatch(2));
        Assert.True(data.IsMatch(3));
        Assert.False(data.GetMatchData(3).IncreaseMultiplier);
        Assert.Equal(1, data.GetMatchData(4).LapsAdded);
        // Counts past the table all use its last entry, so 9 gives the same object as 4.
        Assert.Same(data.GetMatchData(4), data.GetMatchData(9));

        Assert.Equal(0, data.GetFtuePageData(0).Page);
        Assert.Equal(1, data.GetFtuePageData(2).Page);
        // Only games listed in the help pages get one; game 1 has none and gives null.
        Assert.Null(data.GetFtuePageData(1));
    }
}
