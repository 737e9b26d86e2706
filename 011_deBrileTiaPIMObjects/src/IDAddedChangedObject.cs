using System;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
  /// <summary>
  /// Ein PIM-Objekt, welches über die PK ID verfügt.
  /// </summary>
  public abstract class IDAddedChangedObject : IDObject, IAddedChangedInfo
  {
    // PRIVATE SECTION:
    private DateTime _AddedAt;

    /// <summary>
    /// AddedBy and the change fields are nullable so a record can exist without a known user or
    /// without ever having been changed; AddedAt is not nullable.
    /// </summary>
    private long? _AddedBy;

    private DateTime? _ChangedAt;

    private long? _ChangedBy;

    #region IAddedChangedInfo SUPPORT:

    /// <summary>
    /// Wann wurde dieser Artikel hinzugefügt?
    /// </summary>
    [Mappable("dt_Added")]
    public DateTime AddedAt
    {
      get { return _AddedAt; }
      set
      {
        // Every setter raises PropertyChanged even when the value is unchanged.
        _AddedAt = value;
        RaisePropertyChanged("AddedAt");
      }
    }

    /// <summary>
    /// Wer wurde dieser Artikel hinzugefügt?
    /// </summary>
    [Mappable("i_UserID_Added")]
    [Relation(typeof(User), "ID")]
    public long? AddedBy
    {
      get { return _AddedBy; }
      set
      {
        _AddedBy = value;
        RaisePropertyChanged("AddedBy");
      }
    }

    /// <summary>
    /// Wann wurde dieser Artikel zuletzt bearbeitet?
    /// </summary>
    [Mappable("dt_Modified")]
    public DateTime? ChangedAt
    {
      get { return _ChangedAt; }
      set
      {
        _ChangedAt = value;
        RaisePropertyChanged("ChangedAt");
      }
    }

    /// <summary>
    /// Wer hat diesen Artikel zuletzt bearbeitet?
    /// </summary>
    [Mappable("i_UserID_Modified")]
    [Relation(typeof(User), "ID")]
    public long? ChangedBy
    {
      get { return _ChangedBy; }
      set
      {
        _ChangedBy = value;
        RaisePropertyChanged("ChangedBy");
      }
    }

    #endregion
  }
}
