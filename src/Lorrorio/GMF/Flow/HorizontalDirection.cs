/*
 * Left or right direction; Left is the default zero value.
 */
namespace Lorrorio.GMF.Flow
{
    public enum HorizontalDirection
    {
        Left,
        Right,
    }
}
