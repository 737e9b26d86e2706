using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{

  /// <summary>
  /// Ein datentyp für Merkmale.
  /// </summary>
  [TableName("MerkmalTypen")]
  public class MerkmalTypeBase : IAddedChangedInfoStringSetIDObejct
  {

    private long _ID;

    private long _StringSetID;

    /// <summary>
    /// Gibt den primärschlüssel an.
    /// </summary>
    [Mappable("i_ID")]
    public override long ID
    {
      get { return _ID; }
      set
      {
        // The mapped key column is i_ID in the table MerkmalTypen.
        _ID = value;
        RaisePropertyChanged("ID");
      }
    }
    /// <summary>
    /// Gibt die ID des StringSets mit den Namen des Typs an.
    /// </summary>
    [Mappable("i_IdMerkmalTypNamen")]
    public override long StringSetID
    {
      get{ return _StringSetID; }
      set
      {
        // Points to the StringSet that holds the translated type names; the Strings dictionary
        // holds the loaded languages.
        _StringSetID = value;
        RaisePropertyChanged("StringSetID");
      }
    }
  }
}
