using System;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// Zeigt AccessTo-Infos an. Wenn nicht gesetzt, dann hat jeder Zugriff.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Field, AllowMultiple = false)]
    public class AccessToAttribute : Attribute
    {
        /// <summary>
        /// Called with no roles, AccessTo is an empty array, not null.
        /// </summary>
        public AccessToAttribute(params UserRole[] accessTo)
        {
            AccessTo = accessTo;
        }

        /// <summary>
        /// Die Rollen die Zugriff für das Field haben.
        /// </summary>
        public UserRole[] AccessTo { get; }
    }
}
