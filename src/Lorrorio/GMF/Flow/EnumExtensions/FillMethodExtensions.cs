/*
 * Reports whether an Image fill method is one of the three radial modes rather than horizontal or
 * vertical.
 */
using UnityEngine.UI;

namespace Lorrorio.GMF.Flow.EnumExtensions
{
    public static class FillMethodExtensions
    {
        public static bool IsRadial(this Image.FillMethod fm)
        {
            return fm == Image.FillMethod.Radial180 || fm == Image.FillMethod.Radial360 || fm == Image.FillMethod.Radial90;
        }
    }
}
