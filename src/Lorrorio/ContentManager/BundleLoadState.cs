/*
 * Stages a bundle load reports, from Initializing to Success or Failure, plus Unloading.
 */
namespace Lorrorio.ContentManager
{
    public enum BundleLoadState
    {
        Initializing,
        InProgress,
        Failure,
        Success,
        Unloading
    }
}
