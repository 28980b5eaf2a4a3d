/*
 * Checks the asset-bundle debug overlay by reading the labels it draws, through EngineHost.Labels,
 * after each simulated frame. Build writes the bundle list straight into ContentManager's private
 * field and then adds the overlay component. The overlay reads that list every frame. The second
 * test moves the overlay's private static processing timestamp through reflection. This lets it
 * test the time window after a load without waiting in real time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Lorrorio.ContentManager;
using UnityEngine;
using Xunit;

/// <summary>The asset-bundle overlay drawn each frame through the IMGUI stand-in from ContentManager's bundle list.</summary>
public class AssetBundleDebugTest : EngineTest
{
    /// <summary>
    /// Static field, so the value set through it holds across frames and is read with a null
    /// target.
    /// </summary>
    private static readonly FieldInfo _processingDateTimeField = typeof(UIAssetBundleDebug).GetField("_processingDateTime", BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>A scene object with the content manager, its bundle infos as the scene's data gives them, and the overlay.</summary>
    private static void Build(params AssetBundleInfo[] infos)
    {
        GameObject go = new GameObject("Content");
        // The list is copied, so later changes to an info's fields are seen, but adding or
        // removing infos after this is not.
        go.AddComponent<ContentManager>().Set("_assetBundleInfoList", new List<AssetBundleInfo>(infos));
        go.AddComponent<UIAssetBundleDebug>();
    }

    [Fact]
    public void OverlayShowsTheBundlesAndALineForEachInProgressOrFailed()
    {
        Build(
            new AssetBundleInfo { Id = "ui", BundleLoadState = BundleLoadState.Success, CurrentSizeInBytes = 1024, MaxSizeInBytes = 1024 },
            new AssetBundleInfo { Id = "levels", BundleLoadState = BundleLoadState.InProgress, Progress = 0.456f, CurrentSizeInBytes = 512, MaxSizeInBytes = 2048 },
            new AssetBundleInfo { Id = "music", BundleLoadState = BundleLoadState.Failure, Error = new Error("timed out", ErrorCode.WWW), MaxSizeInBytes = 1048576 },
            new AssetBundleInfo { Id = "fx", BundleLoadState = BundleLoadState.Initializing });
        // One frame is enough for the overlay to draw from the list.
        Frames(1);
        // Only one of the four bundles has succeeded, which gives [1/4] and 25%. Memory adds the
        // current sizes, 1024 + 512 = 1536 bytes, shown as 1.5 KB. The maximum sizes add to 1024 +
        // 2048 + 1048576 bytes, which prints as 1 MB. Progress 0.456 rounds to 46%. The
        // Initializing bundle gets no line of its own.
        Assert.Equal(new[]
        {
            "",
            "[AssetBundleManager] [25%] Items: [1/4] Memory: [1.5 KB/1 MB]",
            "[levels] [InProgress] [46%]",
            "[music] [Failure]... -> <color=red>[WWW] timed out</color>"
        }, EngineHost.Labels);
    }

    [Fact]
    public void TheOverlayIsDrawnWhileABundleLoadsOrHasFailedAndForItsWindowAfterALoad()
    {
        AssetBundleInfo music = new AssetBundleInfo { Id = "music", BundleLoadState = BundleLoadState.InProgress };
        Build(music);
        // With the timestamp 16 seconds back, only the in-progress bundle keeps the overlay
        // drawing.
        _processingDateTimeField.SetValue(null, DateTime.Now.AddSeconds(-16));
        Frames(1);
        Assert.Equal(3, EngineHost.Labels.Count);

        music.BundleLoadState = BundleLoadState.Success;
        Frames(1);
        // The frame after the success still draws the header, so the in-progress frame must have
        // put the timestamp back inside the window.
        Assert.Equal(2, EngineHost.Labels.Count);
        _processingDateTimeField.SetValue(null, DateTime.Now.AddSeconds(-16));
        Frames(1);
        // Once the timestamp is 16 seconds old with nothing loading, the overlay draws nothing
        // beyond its first label.
        Assert.Equal(new[] { "" }, EngineHost.Labels);

        music.BundleLoadState = BundleLoadState.Failure;
        music.Error = new Error("timed out", ErrorCode.WWW);
        Frames(1);
        // A failure brings the overlay back regardless of the time.
        Assert.Equal(3, EngineHost.Labels.Count);
    }
}
