using System;
using System.Reflection;

namespace de.BrileTia.Core
{
    public abstract class LSAttribute : System.Attribute
    {
        /// <summary>The attribute T on the property, inherited ones included, or null.</summary>
        public static T Get<T>(PropertyInfo prop) where T : System.Attribute
        {
            return (T)GetCustomAttribute(prop, typeof(T), true);
        }
    }

    /// <summary>Display name of a property.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class LSNameAttribute : LSAttribute
    {
        public LSNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>Display text of a member, such as an enum value.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class LSDescriptionAttribute : LSAttribute
    {
        public LSDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
