namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Keys that the Flow keeps for itself; the value is the index into the reserved references.
    /// </summary>
    public enum UIReservedState
    {
        Unassigned,
        Dialog,
        LoadingScreen
    }
}
