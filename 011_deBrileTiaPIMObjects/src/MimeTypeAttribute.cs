/*
 * Attribute that marks a field with one MIME type string, which is given to the constructor and
 * can be read but not set afterwards; a field may carry it only once.
 */
using System;

namespace de.BrileTia.PIM.Objects
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class MimeTypeAttribute : Attribute
    {
        public MimeTypeAttribute(string type)
        {
            MimeType = type;
        }

        public string MimeType { get; }
    }
}
