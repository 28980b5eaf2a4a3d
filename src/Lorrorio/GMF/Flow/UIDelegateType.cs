namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// The kind of value a dialog slot takes.
    /// </summary>
    public enum UIDelegateType
    {
        Text,
        Sprite,
        Texture2D,
        Button
    }
}
