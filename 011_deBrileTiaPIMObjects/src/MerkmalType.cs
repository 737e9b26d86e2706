using de.BrileTia.Core.Mapper;
using de.BrileTia.Core;

namespace de.BrileTia.PIM.Objects
{
  /// <summary>
  /// Ein datentyp
  /// </summary>
  public class MerkmalType : MerkmalTypeBase
  {

    private string _DefaultPimString;

    /// <summary>
    /// Gibt den standard pim string bezeichner (std) an.
    /// </summary>
    [Mappable("DefaultPimString", Direction = MapDirection.ParentToRepository)]
    public string DefaultPimString
    {
      get { return _DefaultPimString; }
      set
      {
        // Like the other values mapped ParentToRepository, this is read from the repository but
        // not saved back.
        _DefaultPimString = value;
        RaisePropertyChanged("DefaultPimString");
      }
    }
  }
}
