using System.Collections.Generic;
using PlatformRecording;

/// <summary>
/// Gameplay recording on the platform's recording service. A round is recorded only when the service
/// is available and the player has recording switched on; Show offers the last recording for sharing.
/// </summary>
public static class RecordingFacade
{
    public static void Init()
    {
        RecordingService.Initialize();
    }

    public static bool IsAvailable()
    {
        return RecordingService.IsSupported;
    }

    public static void StartRecording()
    {
        if (IsAvailable() && LocalSettings.UseRecording)
        {
            RecordingService.StartRecording();
        }
    }

    /// <summary>
    /// Stops the recording that is running, if any, after attaching the metadata to it.
    /// </summary>
    public static void StopRecording(Dictionary<string, object> metadata)
    {
        if (IsAvailable() && RecordingService.IsRecording)
        {
            RecordingService.SetMetadata(metadata);
            RecordingService.StopRecording();
        }
    }

    public static void Show()
    {
        if (IsAvailable())
        {
            RecordingService.ShowSharingModal();
        }
    }
}
