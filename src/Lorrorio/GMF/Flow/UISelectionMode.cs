namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// How many items of a container can be selected at once.
    /// </summary>
    public enum UISelectionMode
    {
        SingleSelection,
        MultipleSelection
    }
}
