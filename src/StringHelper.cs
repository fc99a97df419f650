/*
 * Picks text by the current thread's language and supplies a default for empty strings.
 */
namespace Sailor.AI.Shared
{
    public static class StringHelper
    {
        public static string GetStringBasedOnCulture(string arabic, string english)
        {
            
            // Any culture whose two-letter language is not "ar" gets the english text.
            if (!Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.Equals("ar"))
            {
                return english;
            }
            return arabic;
        }
    }



    public static class StringExtensions
    {
        /// <summary>
        /// Whitespace-only values count as present and are returned as they are.
        /// </summary>
        public static string Or(this string value, string defaultValue)
        {
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
