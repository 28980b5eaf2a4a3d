namespace Lorrorio.ContentManager
{
    /// <summary>
    /// The default value 0 is Init, the least initialized level.
    /// </summary>
    public enum ContentInitializationLevel
    {
        // Initializes the local manifests.
        Init = 0,
        // Loads the remote manifest.
        UpdateRemoteManifest = 1,
        // Defines which assets are required and if they are valid.
        UpdateRequiredAssets = 2,
    }
}
