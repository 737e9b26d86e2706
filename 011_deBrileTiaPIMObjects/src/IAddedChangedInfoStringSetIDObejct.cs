using System.Collections.Generic;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
  /// <summary>
  /// Ein PIM-Objekt, welches Eingebettete Strings enthalten kann (Übersetzungen)
  /// </summary>
  public abstract class IAddedChangedInfoStringSetIDObejct : IDAddedChangedObject, IStringSetIDObject
  {
    /// <summary>
    /// Gibt die ID des StringSets an...
    /// </summary>
    [Relation(typeof(StringSet), "ID")]
    public abstract long StringSetID { get; set; }

    /// <summary>
    /// Enthält die geladenen/zu speichernden Sprachen.
    /// </summary>
    public Dictionary<string, string> Strings { get; set; }
  }
}
