using System.Collections.Generic;

namespace Autodesk.Bim360.Support.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// A sequence that holds only the given item.
        /// </summary>
        public static IEnumerable<T> AsEnumerable<T>(this T item)
        {
            yield return item;
        }
    }
}
