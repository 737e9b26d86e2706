using System;
using System.Collections.Generic;

namespace de.BrileTia.Core
{
    public static class EnumerableExtensions
    {
        /// <summary>The first item the predicate accepts, or default.</summary>
        public static T FindItem<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items)
            {
                if (predicate(item))
                    return item;
            }
            return default(T);
        }

        /// <summary>True for null or a sequence without items.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            if (items == null)
                return true;
            using (var enumerator = items.GetEnumerator())
                return !enumerator.MoveNext();
        }
    }
}
