namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// A tween channel of a state or dropdown transition; a disabled one adds no tween.
    /// </summary>
    public interface ITween
    {
        bool Enabled { get; }
    }
}
