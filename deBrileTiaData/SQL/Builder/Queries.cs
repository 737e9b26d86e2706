using System.Linq;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.Data.SQL.Builder
{
    /// <summary>A statement; as a string it is its SQL, whose values the handler binds.</summary>
    public abstract class QueryBuilder<T> where T : QueryBuilder<T>
    {
        public abstract void Render(SqlWriter writer);

        public static implicit operator string(QueryBuilder<T> query)
        {
            var writer = new SqlWriter();
            query.Render(writer);
            return writer.ToSql();
        }
    }

    public class SelectBuilder : QueryBuilder<SelectBuilder>
    {
        /// <summary>Null selects every column.</summary>
        public IFieldBuilder Fields { get; set; }
        public ITableBuilder From { get; set; }
        public IWhereBuilder Where { get; set; }
        public IWhereBuilder Having { get; set; }
        public OrderBy OrderBy { get; set; }
        public Limit Limit { get; set; }

        public AndWhere GetWhereAsAnd()
        {
            var and = Where as AndWhere;
            if (and == null)
            {
                and = new AndWhere(Where);
                Where = and;
            }
            return and;
        }

        /// <summary>The fields as a collection; fields already set stay first.</summary>
        public FieldCollection GetFieldsAsFieldsCollection()
        {
            var fields = Fields as FieldCollection;
            if (fields == null)
            {
                fields = new FieldCollection(Fields);
                Fields = fields;
            }
            return fields;
        }

        public override void Render(SqlWriter writer)
        {
            writer.Append("SELECT ");
            (Fields ?? Field.All).RenderField(writer);
            if (From != null)
            {
                writer.Append(" FROM ");
                From.RenderTable(writer);
            }
            if (Where != null)
            {
                writer.Append(" WHERE ");
                Where.RenderWhere(writer);
            }
            if (Having != null)
            {
                writer.Append(" HAVING ");
                Having.RenderWhere(writer);
            }
            OrderBy?.Render(writer);
            Limit?.Render(writer);
        }
    }

    public class UpdateBuilder : QueryBuilder<UpdateBuilder>
    {
        public TableName TableName { get; set; }
        public KeyValuePairCollection SetList { get; set; }
        public IWhereBuilder Where { get; set; }

        public override void Render(SqlWriter writer)
        {
            writer.Append("UPDATE ");
            TableName.RenderTable(writer);
            writer.Append(" SET ");
            SetList.Render(writer);
            if (Where != null)
            {
                writer.Append(" WHERE ");
                Where.RenderWhere(writer);
            }
        }
    }

    public class InsertBuilder : QueryBuilder<InsertBuilder>
    {
        public TableName TableName { get; set; }
        public KeyValuePairCollection Values { get; set; }

        public override void Render(SqlWriter writer)
        {
            writer.Append("INSERT INTO ");
            TableName.RenderTable(writer);
            writer.Append(" (");
            for (int i = 0; i < Values.Count; i++)
            {
                writer.Append(i == 0 ? "" : ", ").Name(Values[i].Field.Name);
            }
            writer.Append(") VALUES (");
            for (int i = 0; i < Values.Count; i++)
            {
                writer.Append(i == 0 ? "" : ", ").Value(Values[i].Value);
            }
            writer.Append(")");
        }
    }

    public static class MappableObjectBuilderExtensions
    {
        /// <summary>
        /// INSERT of every written column with the object's values; an ID of 0 is left to AUTO_INCREMENT.
        /// </summary>
        public static InsertBuilder ToInsertBuilder(this MappableObject obj)
        {
            var values = new KeyValuePairCollection();
            foreach (var column in MappableObject.GetColumns(obj.GetType()).Where(c => c.Property.CanRead))
            {
                if (column.Attribute.Direction == MapDirection.Read)
                    continue;
                var value = column.Property.GetValue(obj);
                if (column.Property.Name == "ID" && System.Convert.ToInt64(value) == 0)
                    continue;
                values.Add(new KeyValuePair(new Field(column.Name), value));
            }
            return new InsertBuilder { TableName = new TableName(MappableObject.GetTableName(obj.GetType())), Values = values };
        }
    }
}
