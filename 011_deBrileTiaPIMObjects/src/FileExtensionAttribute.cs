/*
 * Tags fields, possibly several times each, with a file extension stored upper-cased; a null
 * argument throws in the constructor.
 */
using System;

namespace de.BrileTia.PIM.Objects
{
    [AttributeUsage( AttributeTargets.Field, AllowMultiple = true, Inherited = true )]
    public class FileExtensionAttribute : Attribute
    {
        public string Extension { get; }

        public FileExtensionAttribute( string ext )
        {
            Extension = ext.ToUpper();
        }
    }
}
