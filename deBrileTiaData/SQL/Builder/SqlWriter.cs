using System.Collections.Generic;
using System.Text;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.Data.SQL.Builder
{
    /// <summary>Collects the SQL text of a statement and the values of its placeholders.</summary>
    public class SqlWriter
    {
        private readonly StringBuilder text = new StringBuilder();
        private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        public SqlWriter Append(string sql)
        {
            text.Append(sql);
            return this;
        }

        /// <summary>Backtick-quoted name, optionally table-qualified.</summary>
        public SqlWriter Name(string name, string table = null)
        {
            if (table != null)
                text.Append(Quote(table)).Append('.');
            text.Append(name == "*" ? "*" : Quote(name));
            return this;
        }

        /// <summary>A placeholder bound to the value; enums travel as numbers.</summary>
        public SqlWriter Value(object value)
        {
            if (value != null && value.GetType().IsEnum)
                value = System.Convert.ToInt64(value);
            var name = "@p" + parameters.Count;
            parameters.Add(new KeyValuePair<string, object>(name, value));
            text.Append(name);
            return this;
        }

        public static string Quote(string name)
        {
            return "`" + name.Replace("`", "``") + "`";
        }

        /// <summary>The SQL text, registered with its values for the connection handler.</summary>
        public string ToSql()
        {
            return SqlParameters.Register(text.ToString(), parameters);
        }

        internal static MappedColumn Column<T>(string propertyName)
        {
            return MappableObject.GetColumn(typeof(T), propertyName);
        }

        internal static string Table<T>()
        {
            return MappableObject.GetTableName(typeof(T));
        }
    }

    /// <summary>Something that stands in a select list.</summary>
    public interface IFieldBuilder
    {
        void RenderField(SqlWriter writer);
    }

    /// <summary>Something that stands after FROM or JOIN.</summary>
    public interface ITableBuilder
    {
        void RenderTable(SqlWriter writer);
    }

    /// <summary>A condition.</summary>
    public interface IWhereBuilder
    {
        void RenderWhere(SqlWriter writer);
    }
}
