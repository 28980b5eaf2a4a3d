/*
 * Cooldown image fill: driven by its value, or held at one.
 */
namespace Lorrorio.GMF.Flow
{
    public enum CooldownImageFillMode
    {
        FromValue,
        AlwaysAtOne,
    }
}
