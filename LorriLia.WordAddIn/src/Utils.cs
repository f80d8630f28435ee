/*
 * Converts any object to a string, with null becoming empty.
 */
namespace LorriLia.WordAddIn
{
    public class Utils
    {
        public static string SafeString(object o)
        {
            return o == null ? string.Empty : o.ToString();
        }
 
    }
}
