using System;

namespace de.BrileTia.PIM.Objects
{
  /// <summary>
  /// Helper class for merkmalstringformat
  /// </summary>
  public static class MerkmalStringFormatHelper
  {
    /// <summary>
    /// Stellt ein MerkmalstringFormat aus den beiden Merkmaleigenschaften zusammen.
    /// </summary>
    /// <param name="kurztext"></param>
    /// <param name="langtext"></param>
    /// <param name="format"></param>
    /// <returns></returns>
    public static string ToString(string kurztext, string langtext, MerkmalStringFormat format)
    {
      // A null kurztext or langtext becomes empty text when concatenated, for example "ABC" and
      // null give "ABC-".
      switch (format)
      {
        case MerkmalStringFormat.Kurztext:
          return kurztext;

        case MerkmalStringFormat.Langtext:
          return langtext;

        case MerkmalStringFormat.KurztextStrichLangtext:
          return kurztext + "-" + langtext;

        case MerkmalStringFormat.LangtextInKlammernKurztext:
          // With kurztext "M8" and langtext "Schraube" this gives "Schraube (M8)".
          return langtext + " (" + kurztext + ")";

        default:
          // Any enum value not listed here throws, so new formats must be added to this switch.
          throw new InvalidOperationException("Invalid Format!");
      }
    }


  }
}
