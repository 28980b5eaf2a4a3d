/*
 * Sets frame rate, physics step, vsync and render resolution from the device's graphics tier. It
 * also records, in two static flags, whether the device counts as low-memory and whether
 * post-processing effects are off. Boot calls Configure from its Awake.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Device
{
    public static bool IsLowMemoryDevice;
    public static bool DisablePostProcessingFX;

    public static void Configure()
    {
        // A tier not listed here leaves every setting and both flags at their current values.
        switch (Graphics.activeTier)
        {
            case GraphicsTier.Tier1:
                Application.targetFrameRate = 30;
                // Tiers 1 and 2 pair 30 fps with a 0.02 s physics step and vsync on every second
                // refresh.
                Time.fixedDeltaTime = 0.02f;
                QualitySettings.vSyncCount = 2;
                IsLowMemoryDevice = true;
                DisablePostProcessingFX = true;
                // Renders at half the current screen size in full screen; for example, 1080x1920
                // becomes 540x960.
                Screen.SetResolution(Mathf.RoundToInt(Screen.width * 0.5f), Mathf.RoundToInt(Screen.height * 0.5f), true);
                break;

            case GraphicsTier.Tier2:
                Application.targetFrameRate = 30;
                Time.fixedDeltaTime = 0.02f;
                QualitySettings.vSyncCount = 2;
                IsLowMemoryDevice = false;
                DisablePostProcessingFX = true;
                // Three quarters of the current size; 1080x1920 becomes 810x1440.
                Screen.SetResolution(Mathf.RoundToInt(Screen.width * 0.75f), Mathf.RoundToInt(Screen.height * 0.75f), true);
                break;

            case GraphicsTier.Tier3:
                Application.targetFrameRate = 60;
                Time.fixedDeltaTime = 0.01f;
                QualitySettings.vSyncCount = 1;
                IsLowMemoryDevice = false;
                DisablePostProcessingFX = false;
                break;
        }
    }
}
