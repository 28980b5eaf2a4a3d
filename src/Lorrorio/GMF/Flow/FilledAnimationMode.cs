/*
 * Three fill animation modes; Simple is the default zero value.
 */
namespace Lorrorio.GMF.Flow
{
    public enum FilledAnimationMode
    {
        Simple,
        Revert,
        Follow
    }
}
