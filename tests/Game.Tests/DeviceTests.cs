/*
 * Checks that Device.Configure sets the frame rate, physics step, vSync, memory and
 * post-processing flags and screen resolution from the active graphics tier alone. Tier1 gets the
 * lowest settings and Tier3 the highest.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class DeviceTests : EngineTest
{
    [Theory]
    [InlineData(GraphicsTier.Tier1, 30, 0.02f, 2, true, true, 540, 960)]
    [InlineData(GraphicsTier.Tier2, 30, 0.02f, 2, false, true, 810, 1440)]
    [InlineData(GraphicsTier.Tier3, 60, 0.01f, 1, false, false, 1080, 1920)]
    public void ConfigureSetsFrameRatePhysicsAndResolutionByTier(GraphicsTier tier, int fps, float step, int vSync,
        bool lowMemory, bool noPostProcessing, int width, int height)
    {
        // Set before Configure, which reads the tier to choose its settings.
        Graphics.activeTier = tier;

        Device.Configure();

        Assert.Equal(fps, Application.targetFrameRate);
        Assert.Equal(step, Time.fixedDeltaTime);
        Assert.Equal(vSync, QualitySettings.vSyncCount);
        Assert.Equal(lowMemory, Device.IsLowMemoryDevice);
        Assert.Equal(noPostProcessing, Device.DisablePostProcessingFX);
        // The resolution comes out as 540x960, 810x1440 or 1080x1920 from Tier1 to Tier3.
        Assert.Equal(width, Screen.width);
        Assert.Equal(height, Screen.height);
    }
}
