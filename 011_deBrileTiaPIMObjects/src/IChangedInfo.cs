using System;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// Records when an object was last changed and by whom.
    /// </summary>
    public interface IChangedInfo
    {
        DateTime? ChangedAt { get; set; }
        long? ChangedBy { get; set; }
    }

    public interface IAddedChangedInfo : IAddedInfo, IChangedInfo
    {
    }
}
