/*
 * AddedAt always holds a value, while the nullable AddedBy may be absent.
 */
using System;
namespace de.BrileTia.PIM.Objects
{
    public interface IAddedInfo
    {
        DateTime AddedAt { get; set; }
        long? AddedBy { get; set; }
    }
}
