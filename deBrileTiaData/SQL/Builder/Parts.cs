using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.Data.SQL.Builder
{
    public class Field : IFieldBuilder
    {
        public Field(string name, string table = null)
        {
            Name = name;
            Table = table;
        }

        public string Name { get; }
        public string Table { get; }

        public static Field All => new Field("*");

        public static Field FromMappableObject<T>(string propertyName, bool withTableName = false)
        {
            return new Field(SqlWriter.Column<T>(propertyName).Name, withTableName ? SqlWriter.Table<T>() : null);
        }

        public void RenderField(SqlWriter writer)
        {
            writer.Name(Name, Table);
        }
    }

    /// <summary>A comma-separated list of fields; a null field stands for every column.</summary>
    public class FieldCollection : IFieldBuilder, IEnumerable<IFieldBuilder>
    {
        private readonly List<IFieldBuilder> fields = new List<IFieldBuilder>();

        public FieldCollection()
        {
        }

        public FieldCollection(params IFieldBuilder[] fields)
        {
            foreach (var field in fields ?? new IFieldBuilder[1])
                Add(field ?? Field.All);
        }

        public void Add(IFieldBuilder field)
        {
            fields.Add(field);
        }

        public static FieldCollection FromMappableObject<T>(params string[] propertyNames)
        {
            return new FieldCollection(propertyNames.Select(p => (IFieldBuilder)Field.FromMappableObject<T>(p, true)).ToArray());
        }

        public void RenderField(SqlWriter writer)
        {
            if (fields.Count == 0)
                writer.Append("*");
            for (int i = 0; i < fields.Count; i++)
            {
                writer.Append(i == 0 ? "" : ", ");
                fields[i].RenderField(writer);
            }
        }

        public IEnumerator<IFieldBuilder> GetEnumerator() => fields.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => fields.GetEnumerator();
    }

    /// <summary>A table: its name after FROM, all of its columns in a select list.</summary>
    public class TableName : ITableBuilder, IFieldBuilder
    {
        public TableName(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static TableName FromMappableObject<T>()
        {
            return new TableName(SqlWriter.Table<T>());
        }

        public void RenderTable(SqlWriter writer)
        {
            writer.Name(Name);
        }

        public void RenderField(SqlWriter writer)
        {
            writer.Name("*", Name);
        }
    }

    public enum Join
    {
        Inner
    }

    public class JoinBuilder : ITableBuilder
    {
        public ITableBuilder Left { get; set; }
        public Join Join { get; set; }
        public ITableBuilder Right { get; set; }
        public On On { get; set; }

        public static JoinBuilder FromMappableRelation<TLeft, TRight>()
        {
            return new JoinBuilder
            {
                Left = TableName.FromMappableObject<TLeft>(),
                Join = Join.Inner,
                Right = TableName.FromMappableObject<TRight>(),
                On = On.FromMappableRelation<TLeft, TRight>()
            };
        }

        public void RenderTable(SqlWriter writer)
        {
            Left.RenderTable(writer);
            writer.Append(" INNER JOIN ");
            Right.RenderTable(writer);
            writer.Append(" ON ");
            On.RenderWhere(writer);
        }
    }

    /// <summary>The join condition foreign key = key.</summary>
    public class On : IWhereBuilder
    {
        public On(Field left, Field right)
        {
            Left = left;
            Right = right;
        }

        public Field Left { get; }
        public Field Right { get; }

        /// <summary>The relation of A to B, else the one of B to A; targets may be base classes.</summary>
        public static On FromMappableRelation<TA, TB>()
        {
            return Find(typeof(TA), typeof(TB)) ?? Find(typeof(TB), typeof(TA))
                ?? throw new InvalidOperationException("No relation between " + typeof(TA).Name + " and " + typeof(TB).Name);
        }

        private static On Find(Type from, Type to)
        {
            foreach (var column in Core.Mapper.MappableObject.GetColumns(from))
            {
                var relation = column.Relation;
                if (relation != null && relation.Type.IsAssignableFrom(to))
                {
                    var target = Core.Mapper.MappableObject.GetColumn(to, relation.Property);
                    return new On(new Field(column.Name, Core.Mapper.MappableObject.GetTableName(from)),
                        new Field(target.Name, Core.Mapper.MappableObject.GetTableName(to)));
                }
            }
            return null;
        }

        public void RenderWhere(SqlWriter writer)
        {
            Left.RenderField(writer);
            writer.Append(" = ");
            Right.RenderField(writer);
        }
    }

    public enum Operator
    {
        Equal,
        Equals = Equal,
        Smaller,
        Greater,
        GreaterAndEquals
    }

    internal static class Operators
    {
        public static string ToSql(this Operator op)
        {
            switch (op)
            {
                case Operator.Equal: return " = ";
                case Operator.Smaller: return " < ";
                case Operator.Greater: return " > ";
                case Operator.GreaterAndEquals: return " >= ";
                default: throw new ArgumentOutOfRangeException(nameof(op));
            }
        }
    }

    /// <summary>field operator value, the value as a parameter; = NULL is IS NULL.</summary>
    public class FieldValueComparer : IWhereBuilder
    {
        private readonly Field field;

        public FieldValueComparer(string fieldName, Operator op, object value) : this(new Field(fieldName), op, value)
        {
        }

        private FieldValueComparer(Field field, Operator op, object value)
        {
            this.field = field;
            Operator = op;
            Value = value;
        }

        public Operator Operator { get; }
        public object Value { get; }

        public static FieldValueComparer FromMappableObject<T>(string propertyName, Operator op, object value, bool withTableName = false)
        {
            return new FieldValueComparer(Field.FromMappableObject<T>(propertyName, withTableName), op, value);
        }

        public void RenderWhere(SqlWriter writer)
        {
            field.RenderField(writer);
            if (Value == null && Operator == Operator.Equal)
                writer.Append(" IS NULL");
            else
                writer.Append(Operator.ToSql()).Value(Value);
        }
    }

    /// <summary>field operator field, both table-qualified.</summary>
    public class FieldComparer : IWhereBuilder
    {
        private readonly Field left;
        private readonly Operator op;
        private readonly Field right;

        public FieldComparer(Field left, Operator op, Field right)
        {
            this.left = left;
            this.op = op;
            this.right = right;
        }

        public static FieldComparer FromMappableObject<TLeft, TRight>(string leftPropertyName, Operator op, string rightPropertyName)
        {
            return new FieldComparer(Field.FromMappableObject<TLeft>(leftPropertyName, true), op, Field.FromMappableObject<TRight>(rightPropertyName, true));
        }

        public void RenderWhere(SqlWriter writer)
        {
            left.RenderField(writer);
            writer.Append(op.ToSql());
            right.RenderField(writer);
        }
    }

    /// <summary>Conditions joined by AND or OR; null conditions are left out.</summary>
    public abstract class WhereList : IWhereBuilder, IEnumerable<IWhereBuilder>
    {
        private readonly List<IWhereBuilder> parts = new List<IWhereBuilder>();

        protected WhereList(IWhereBuilder[] parts)
        {
            foreach (var part in parts ?? new IWhereBuilder[0])
                Add(part);
        }

        public int Count => parts.Count;
        public IWhereBuilder this[int index] => parts[index];
        public bool IsNot { get; set; }

        protected abstract string Separator { get; }
        protected abstract string WhenEmpty { get; }

        public void Add(IWhereBuilder part)
        {
            if (part != null)
                parts.Add(part);
        }

        public void RenderWhere(SqlWriter writer)
        {
            writer.Append(IsNot ? "NOT (" : "(");
            if (parts.Count == 0)
                writer.Append(WhenEmpty);
            for (int i = 0; i < parts.Count; i++)
            {
                writer.Append(i == 0 ? "" : Separator);
                parts[i].RenderWhere(writer);
            }
            writer.Append(")");
        }

        public IEnumerator<IWhereBuilder> GetEnumerator() => parts.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => parts.GetEnumerator();
    }

    public class AndWhere : WhereList
    {
        public AndWhere(params IWhereBuilder[] parts) : base(parts)
        {
        }

        protected override string Separator => " AND ";
        protected override string WhenEmpty => "1";
    }

    public class OrWhere : WhereList
    {
        public OrWhere(params IWhereBuilder[] parts) : base(parts)
        {
        }

        protected override string Separator => " OR ";
        protected override string WhenEmpty => "0";
    }

    /// <summary>table.column [NOT] IN (values).</summary>
    public class InBuilder<T> : IWhereBuilder
    {
        private readonly Field field;
        private readonly List<T> values;

        public InBuilder(Field field, IEnumerable<T> values)
        {
            this.field = field;
            this.values = values.ToList();
        }

        public bool IsNot { get; set; }

        public static InBuilder<T> CreateFromMappableObject<TObject>(string propertyName, IEnumerable<T> values)
        {
            return new InBuilder<T>(Field.FromMappableObject<TObject>(propertyName, true), values);
        }

        public void RenderWhere(SqlWriter writer)
        {
            if (values.Count == 0)
            {
                writer.Append(IsNot ? "1" : "0");
                return;
            }
            field.RenderField(writer);
            writer.Append(IsNot ? " NOT IN (" : " IN (");
            for (int i = 0; i < values.Count; i++)
                writer.Append(i == 0 ? "" : ", ").Value(values[i]);
            writer.Append(")");
        }
    }

    /// <summary>SQL text taken as it is.</summary>
    public class RawCommand : IWhereBuilder, IFieldBuilder
    {
        private readonly string sql;

        public RawCommand(string sql)
        {
            this.sql = sql;
        }

        public void RenderWhere(SqlWriter writer) => writer.Append(sql);
        public void RenderField(SqlWriter writer) => writer.Append(sql);
    }

    /// <summary>(SELECT …) AS alias in a select list.</summary>
    public class SubqueryField : IFieldBuilder
    {
        public SelectBuilder Select { get; set; }
        public string Alias { get; set; }

        public void RenderField(SqlWriter writer)
        {
            writer.Append("(");
            Select.Render(writer);
            writer.Append(") AS ").Name(Alias);
        }
    }

    public enum MathSymbol
    {
        Divide
    }

    /// <summary>(left symbol right) AS alias.</summary>
    public class MultiFunction : IFieldBuilder
    {
        public IFieldBuilder Left { get; set; }
        public MathSymbol Operator { get; set; }
        public IFieldBuilder Right { get; set; }
        public string Alias { get; set; }

        public void RenderField(SqlWriter writer)
        {
            writer.Append("(");
            Left.RenderField(writer);
            writer.Append(" / ");
            Right.RenderField(writer);
            writer.Append(")");
            if (Alias != null)
                writer.Append(" AS ").Name(Alias);
        }
    }

    /// <summary>IFNULL(field, fallback).</summary>
    public class IfNull : IFieldBuilder
    {
        private readonly IFieldBuilder field;
        private readonly object fallback;

        public IfNull(IFieldBuilder field, object fallback)
        {
            this.field = field;
            this.fallback = fallback;
        }

        public void RenderField(SqlWriter writer)
        {
            writer.Append("IFNULL(");
            field.RenderField(writer);
            writer.Append(", ").Value(fallback).Append(")");
        }
    }

    public class Limit
    {
        public Limit(int count)
        {
            Count = count;
        }

        public int Count { get; }

        public void Render(SqlWriter writer)
        {
            writer.Append(" LIMIT " + Count);
        }
    }

    public enum SortDirection
    {
        Ascending
    }

    public class OrderBy
    {
        private readonly Field field;
        private readonly SortDirection direction;

        public OrderBy(Field field, SortDirection direction)
        {
            this.field = field;
            this.direction = direction;
        }

        public static OrderBy FromMappableObject<T>(string propertyName, SortDirection direction, bool withTableName)
        {
            return new OrderBy(Field.FromMappableObject<T>(propertyName, withTableName), direction);
        }

        public void Render(SqlWriter writer)
        {
            writer.Append(" ORDER BY ");
            field.RenderField(writer);
            writer.Append(direction == SortDirection.Ascending ? " ASC" : " DESC");
        }
    }

    /// <summary>field = value, the value as a parameter.</summary>
    public class KeyValuePair
    {
        public KeyValuePair(Field field, object value)
        {
            Field = field;
            Value = value;
        }

        public Field Field { get; }
        public object Value { get; }

        public static KeyValuePair FromMappableObject<T>(string propertyName, object value, bool withTableName)
        {
            return new KeyValuePair(Field.FromMappableObject<T>(propertyName, withTableName), value);
        }
    }

    public class KeyValuePairCollection : List<KeyValuePair>
    {
        public void Render(SqlWriter writer)
        {
            for (int i = 0; i < Count; i++)
            {
                writer.Append(i == 0 ? "" : ", ");
                this[i].Field.RenderField(writer);
                writer.Append(" = ").Value(this[i].Value);
            }
        }
    }
}
