/*
 * Copies any sequence into a new List; a null source throws ArgumentNullException.
 */
using System.Collections.Generic;

namespace Selnotec.Util.Extensions.Collections
{
    public static class EnumerableExtensions
    {
        public static List<T> ToList<T>(this IEnumerable<T> source)
        {
            return new List<T>(source);
        }
    }
}
