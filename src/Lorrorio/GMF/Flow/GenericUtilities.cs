/*
 * Fills a null ref argument with a new T and leaves any existing value untouched.
 */
namespace Lorrorio.GMF.Flow
{
    public static class GenericUtilities
    {
        public static void NewIfNull<T>(ref T t)
            where T : new()
        {
            if (t == null)
            {
                t = new T();
            }
        }
    }
}
