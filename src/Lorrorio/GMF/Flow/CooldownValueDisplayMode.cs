/*
 * Cooldown display choices; None is the default zero value here.
 */
namespace Lorrorio.GMF.Flow
{
    public enum CooldownValueDisplayMode
    {
        None,
        Percentage,
        RemainingTime,
        ElapsedTime,
        CustomValues
    }
}
