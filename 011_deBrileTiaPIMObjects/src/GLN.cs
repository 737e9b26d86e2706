using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
  /// <summary>
  /// A GLN object.
  /// </summary>
  [TableName("GLN")]
  public class GLN : IDObject
  {
    // Private Section:
    private string _LabelName;

    /// <summary>
    /// The GLN Number.
    /// </summary>
    public long GLNNummer
    {
      // GLNNummer is only another name for ID, so setting either changes the mapped key column
      // i_GLN.
      get { return ID; }
      set { ID = value; }
    }

    /// <summary>
    /// The ID of this lfdobject. This is GLN. Must be unique.
    /// </summary>
    [Mappable("i_GLN")]
    public override long ID { get; set; }

    /// <summary>
    /// The label for this object.
    /// </summary>
    [Mappable(MaxStringLength = 64)]
    public string LabelName
    {
      get { return _LabelName; }
      set
      {
        // Values longer than the mapped maximum of 64 characters are clamped before being stored,
        // and the change is raised only after clamping.
        _LabelName = value.ClampStringLengthToMappableMaxLength(this, "LabelName");
        RaisePropertyChanged("LabelName");
      }
    }

    /// <summary>
    /// The LieferantenID, which indicates the supplier this GLN is associated with.
    /// </summary>
    [Mappable("i_idLieferant")]
    [Relation(typeof (LieferantBase), "ID")]
    public long LieferantID { get; set; }
  }
}
