using de.BrileTia.Core.Mapper;

namespace de.BrileTia.Core
{
    /// <summary>A mappable object identified by one 64-bit ID.</summary>
    public abstract class IDObject : MappableNotifyBase
    {
        public abstract long ID { get; set; }
    }
}
