/*
 * Two border behaviours, Elastic and Clamped; Elastic is the default value.
 */
namespace Lorrorio.GMF.Flow
{
    public enum BorderClampStyle
    {
        Elastic,
        Clamped,
    }
}
