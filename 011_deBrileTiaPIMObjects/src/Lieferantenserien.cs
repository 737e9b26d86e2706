using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
  /// <summary>
  /// Eine ZuordnungsBeziehung zwischen einem Lieferanten und einem Merkmal, welches als Seriennummer angesehen wird.
  /// </summary>
  [TableName("Lieferantenserien")]
  public class Lieferantenserien : MappableNotifyBase
  {
    private long _LieferantID;

    private long _MerkmalID;

    /// <summary>
    /// Die LieferantID
    /// </summary>
    [Mappable("i_idLieferant")]
    [PrimaryKey]
    [Relation(typeof(Lieferant), "ID")]
    public long LieferantID
    {
      // LieferantID and MerkmalID together form the composite key, so each supplier and feature
      // pair can exist only once.
      get { return _LieferantID; }
      set
      {
        _LieferantID = value;
        RaisePropertyChanged("LieferantID");
      }
    }

    /// <summary>
    /// Die MerkmalID
    /// </summary>
    [Mappable("i_idMerkmal")]
    [PrimaryKey]
    [Relation(typeof(Merkmal), "ID")]
    public long MerkmalID
    {
      // The second half of the composite key, pointing to a Merkmal.
      get { return _MerkmalID; }
      set
      {
        _MerkmalID = value;
        RaisePropertyChanged("MerkmalID");
      }
    }
  }
}
