using System;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>Which way a mapped property travels between object and database.</summary>
    public enum MapDirection
    {
        /// <summary>Read from and written to the database.</summary>
        ReadWrite = 0,
        /// <summary>Read from query results, never written.</summary>
        Read = 1,
        Output = Read,
        ReadOnly = Read,
        FromDatabase = Read,
        ParentToRepository = Read,
        /// <summary>Written to the database, never read back.</summary>
        ToDatabase = 2
    }

    [Flags]
    public enum MapConversionFlags
    {
        None = 0
    }

    /// <summary>Marks a property as a column; without a name the column is the property's name.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class MappableAttribute : System.Attribute
    {
        public MappableAttribute(string name = null)
        {
            Name = name;
        }

        public string Name { get; }
        public MapDirection Direction { get; set; }
        /// <summary>Longest text the column holds; 0 for no limit.</summary>
        public int MaxStringLength { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TableNameAttribute : System.Attribute
    {
        public TableNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>The property holds the key of the given type's property (a foreign key).</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RelationAttribute : System.Attribute
    {
        public RelationAttribute(Type type, string property)
        {
            Type = type;
            Property = property;
        }

        public Type Type { get; }
        public string Property { get; }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PrimaryKeyAttribute : System.Attribute
    {
    }
}
