/*
 * Reset removes stored property defaults through DAL.PropertyDefault.DeleteAll.
 */
using Database=DAL.Database;

namespace BL
{
    public abstract class PropertyDefault
    {
        public static void Reset()
        {
            DAL.PropertyDefault.DeleteAll();
        }
    }
}
