/*
 * Adds a settable Freigegeben flag to the mapper's notifying-object contract.
 */
using de.BrileTia.Core.Mapper;
namespace de.BrileTia.PIM.Objects
{
    public interface IFreigabe : IMappableNotifyPropertyChanged
    {
        bool Freigegeben { get; set; }
    }
}
