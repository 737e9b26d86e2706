/*
 * Pairs a StringSetID with a string-keyed dictionary; both can be replaced through setters.
 */
using System.Collections.Generic;
namespace de.BrileTia.PIM.Objects
{
    public interface IStringSetIDObject 
    {
        long StringSetID { get; set; }
        Dictionary<string, string> Strings { get; set; }
    }
}
