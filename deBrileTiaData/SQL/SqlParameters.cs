using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace de.BrileTia.Data.SQL
{
    /// <summary>
    /// The parameter values of SQL strings, kept with the very string instance a builder returned.
    /// </summary>
    public static class SqlParameters
    {
        private static readonly ConditionalWeakTable<string, List<KeyValuePair<string, object>>> values = new ConditionalWeakTable<string, List<KeyValuePair<string, object>>>();
        private static readonly List<KeyValuePair<string, object>> none = new List<KeyValuePair<string, object>>();

        public static string Register(string sql, List<KeyValuePair<string, object>> parameters)
        {
            if (parameters.Count > 0)
                values.Add(sql, parameters);
            return sql;
        }

        public static IEnumerable<KeyValuePair<string, object>> Get(string sql)
        {
            List<KeyValuePair<string, object>> parameters;
            return values.TryGetValue(sql, out parameters) ? parameters : none;
        }
    }
}
