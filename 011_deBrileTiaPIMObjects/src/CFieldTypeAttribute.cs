using System;
using System.Reflection;
using de.BrileTia.Core;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// Kennzeichnet ein vermeidliches Array in der Schnittstelle. Abhängingen um die Property Count und ObjectToWPFString
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CFieldTypeAttribute : LSAttribute
    {
        /// <summary>
        /// Erstellt einen Attribut des Typs CFieldTypeAttribute.
        /// </summary>
        /// <param name="type"></param>
        public CFieldTypeAttribute(Type type)
        {
            // A null type is rejected when the attribute is created.
            Type = type ?? throw new ArgumentNullException(nameof(type));
        }

        /// <summary>
        /// Der C-Datenbatentyp
        /// </summary>
        public Type Type { get; }

        /// <summary>
        /// With no attribute on the property the default is string, so unmarked properties are
        /// treated as text.
        /// </summary>
        public static Type GetTypeOrDefaultType(PropertyInfo prop)
        {
            var attr = Get<CFieldTypeAttribute>(prop);

            if(attr == null || attr.Type == null) return typeof(string);

            return attr.Type;
        }
    }
}
