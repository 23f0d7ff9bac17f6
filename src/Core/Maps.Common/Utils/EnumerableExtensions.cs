using System.Collections.Generic;

namespace Maps.Common.Utils
{
    /// <summary>
    /// Extensions of <see cref="IEnumerable{T}"/>.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Adds each item of the source to the target collection.
        /// </summary>
        public static void CopyTo<T>(this IEnumerable<T> source, ICollection<T> target)
        {
            foreach (var item in source)
            {
                target.Add(item);
            }
        }
    }
}
