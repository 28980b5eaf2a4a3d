namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// A component whose UIState uses one of the reserved state references.
    /// </summary>
    public interface IReserved
    {
    }
}
