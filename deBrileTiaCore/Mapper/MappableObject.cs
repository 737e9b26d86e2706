/*
 * Maps objects to database rows by reflection: public properties marked with MappableAttribute
 * become MappedColumn entries, TableNameAttribute on the class names the table, and Map copies an
 * IDataRecord into an instance. GetColumns is evaluated anew on each call, so every Map, GetColumn
 * and GetFieldByPropertyName scans the type's properties again. MappableNotifyBase adds
 * PropertyChanged for derived classes to raise, and MappableExtensions trims text to a column's
 * MaxStringLength.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>An object whose [Mappable] properties are columns of its [TableName] table.</summary>
    public abstract class MappableObject
    {
        /// <summary>
        /// Fills every readable mapped property from the same-named column of the record; columns the
        /// record lacks are skipped, DBNull leaves a non-nullable property as it is.
        /// </summary>
        public virtual void Map(IDataRecord dataRecord, MapConversionFlags flags = MapConversionFlags.None)
        {
            // Filled from the last field to the first so that, when two fields share a name in any
            // letter case, the first one wins.
            var ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = dataRecord.FieldCount - 1; i >= 0; i--)
                ordinals[dataRecord.GetName(i)] = i;

            foreach (var column in GetColumns(GetType()))
            {
                int ordinal;
                // ToDatabase columns, properties without a setter and columns the record lacks are
                // skipped.
                if (column.Attribute.Direction == MapDirection.ToDatabase || !column.Property.CanWrite || !ordinals.TryGetValue(column.Name, out ordinal))
                    continue;
                var value = dataRecord.GetValue(ordinal);
                var type = column.Property.PropertyType;
                var underlying = Nullable.GetUnderlyingType(type);
                if (value == null || value is DBNull)
                {
                    // null is set on reference types and Nullable<T>; a plain value type keeps its
                    // current value, since null can't be assigned to it.
                    if (!type.IsValueType || underlying != null)
                        column.Property.SetValue(this, null);
                    continue;
                }
                // A Nullable<T> property converts to T, e.g. a decimal column into an int?
                // property becomes an int.
                column.Property.SetValue(this, ConvertValue(value, underlying ?? type));
            }
        }

        private static object ConvertValue(object value, Type type)
        {
            // Values already of the target type pass unchanged; enums go through Int64, so a
            // numeric column of any integer type maps onto the enum; other types use
            // Convert.ChangeType with the invariant culture, which throws when no conversion
            // exists.
            if (type.IsInstanceOfType(value))
                return value;
            if (type.IsEnum)
                return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The column name of a property, optionally as table.column.</summary>
        public static string GetFieldByPropertyName<T>(string propertyName, bool withTableName) where T : MappableObject
        {
            var column = GetColumn(typeof(T), propertyName);
            return withTableName ? GetTableName(typeof(T)) + "." + column.Name : column.Name;
        }

        public static string GetTableName(Type type)
        {
            // Searches base classes too, so a subclass inherits its base's table name.
            var attribute = (TableNameAttribute)System.Attribute.GetCustomAttribute(type, typeof(TableNameAttribute), true);
            if (attribute == null)
                throw new InvalidOperationException(type.Name + " has no TableName attribute");
            return attribute.Name;
        }

        public static MappedColumn GetColumn(Type type, string propertyName)
        {
            // Property names match case-sensitively, unlike the column lookup in Map.
            var column = GetColumns(type).FirstOrDefault(c => c.Property.Name == propertyName);
            if (column == null)
                throw new ArgumentException(type.Name + "." + propertyName + " is not mapped", nameof(propertyName));
            return column;
        }

        /// <summary>The mapped properties of a type; attributes on overridden properties count.</summary>
        public static IEnumerable<MappedColumn> GetColumns(Type type)
        {
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = (MappableAttribute)System.Attribute.GetCustomAttribute(property, typeof(MappableAttribute), true);
                // Indexers are left out because they can't be read or set without an index.
                if (attribute != null && property.GetIndexParameters().Length == 0)
                    yield return new MappedColumn(property, attribute);
            }
        }
    }

    public class MappedColumn
    {
        public MappedColumn(PropertyInfo property, MappableAttribute attribute)
        {
            Property = property;
            Attribute = attribute;
        }

        public PropertyInfo Property { get; }
        public MappableAttribute Attribute { get; }
        /// <summary>
        /// The attribute's name overrides the property's; Relation looks up its attribute anew on
        /// every read.
        /// </summary>
        public string Name => Attribute.Name ?? Property.Name;
        public RelationAttribute Relation => (RelationAttribute)System.Attribute.GetCustomAttribute(Property, typeof(RelationAttribute), true);
    }

    public interface IMappableNotifyPropertyChanged : INotifyPropertyChanged
    {
    }

    public abstract class MappableNotifyBase : MappableObject, IMappableNotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class MappableExtensions
    {
        /// <summary>Cuts the text to the MaxStringLength of the owner's mapped property; null stays null.</summary>
        public static string ClampStringLengthToMappableMaxLength(this string value, object owner, string propertyName)
        {
            if (value == null)
                return null;
            // Unknown properties, unmapped ones and a MaxStringLength of 0 or less return the text
            // unchanged.
            var property = owner.GetType().GetProperty(propertyName);
            var attribute = property == null ? null : (MappableAttribute)System.Attribute.GetCustomAttribute(property, typeof(MappableAttribute), true);
            if (attribute == null || attribute.MaxStringLength <= 0 || value.Length <= attribute.MaxStringLength)
                return value;
            return value.Substring(0, attribute.MaxStringLength);
        }
    }
}
