using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace de.BrileTia.Core
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Copies every readable public property of source to the same-named writable property of
        /// target, through its setter; properties without a setter are left alone.
        /// </summary>
        public static void UpdateProperties(this object target, object source)
        {
            foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                var targetProperty = target.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (targetProperty == null || !targetProperty.CanWrite || targetProperty.GetSetMethod() == null
                    || !targetProperty.PropertyType.IsAssignableFrom(property.PropertyType))
                    continue;
                targetProperty.SetValue(target, property.GetValue(source));
            }
        }

        public static List<T> ToOneElementList<T>(this T item)
        {
            return new List<T> { item };
        }

        /// <summary>The messages of the exception and all its inner exceptions, one a line; empty ones left out.</summary>
        public static string GetAllMessages(this Exception ex)
        {
            var messages = new StringBuilder();
            for (var current = ex; current != null; current = current.InnerException)
            {
                if (string.IsNullOrEmpty(current.Message))
                    continue;
                if (messages.Length > 0)
                    messages.AppendLine();
                messages.Append(current.Message);
            }
            return messages.ToString();
        }

        /// <summary>Type, message and stack of the exception and of each inner exception.</summary>
        public static string ToDetailedString(this Exception ex)
        {
            var text = new StringBuilder();
            for (var current = ex; current != null; current = current.InnerException)
            {
                if (text.Length > 0)
                    text.AppendLine().AppendLine("---- inner exception ----");
                text.Append(current.GetType().FullName).Append(": ").AppendLine(current.Message);
                text.Append(current.StackTrace);
            }
            return text.ToString();
        }
    }
}
