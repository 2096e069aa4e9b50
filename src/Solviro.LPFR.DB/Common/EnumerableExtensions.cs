using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Extensions on sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Joins the items of the sequence with the separator.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string ToAgregatedString(this IEnumerable<string> items, string separator)
        {
            return string.Join(separator, items);
        }
    }
}
