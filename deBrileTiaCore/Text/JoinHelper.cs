using System;
using System.Collections.Generic;

namespace de.BrileTia.Core.Text
{
    public static class JoinHelper
    {
        /// <summary>Calls each for every item and between between two items.</summary>
        public static void Join<T>(IEnumerable<T> items, Action between, Action<T> each)
        {
            var first = true;
            foreach (var item in items)
            {
                if (!first)
                    between();
                each(item);
                first = false;
            }
        }
    }
}
