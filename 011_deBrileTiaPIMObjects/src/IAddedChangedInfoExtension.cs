using System;

namespace de.BrileTia.PIM.Objects
{

  /// <summary>
  /// Extension zur exukusiven Verwaltung durch das PIMManager
  /// </summary>
  public static class IAddedChangedInfoExtension
  {
    /// <summary>
    /// Setzt die Added-informationen (AddedAt und AddedBy).
    /// </summary>
    /// <param name="iaci"></param>
    /// <param name="user"></param>
    public static void SetAddedInfo(this IAddedInfo iaci, User user)
    {
      // The stamp uses local time, not UTC, and throws when user is null because user.ID is read.
      iaci.AddedAt = DateTime.Now;
      iaci.AddedBy = user.ID;
    }

    /// <summary>
    /// Setzt nur die Changed-informationen.
    /// </summary>
    /// <param name="iaci"></param>
    /// <param name="user"></param>
    public static void SetChangedInfo(this IChangedInfo iaci, User user)
    {
      // This overwrites any earlier change stamp; the added stamp is left as it is.
      iaci.ChangedAt = DateTime.Now;
      iaci.ChangedBy = user.ID;
    }

    /// <summary>
    /// Setzt die Addedinformationen, wenn das Objekt diese implementiert. gibt true zurück, wenn die informationen gesetzt wurden.
    /// </summary>
    /// <param name="o"></param>
    /// <returns></returns>
    public static bool TrySetAddedInfo(this object o, User user)
    {
      // Objects that do not implement IAddedInfo are left untouched and give false, so callers can
      // pass any object.
      var addedInfo = o as IAddedInfo;
      if (addedInfo != null)
      {
        SetAddedInfo(addedInfo, user);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Setzt die Changedinformationen, wenn das Objekt diese implementiert. gibt true zurück, wenn die informationen gesetzt wurden.
    /// </summary>
    /// <param name="o"></param>
    /// <returns></returns>
    public static bool TrySetChangedInfo(this object o, User user)
    {
      // The same pattern as TrySetAddedInfo, keyed on IChangedInfo instead.
      var changedInfo = o as IChangedInfo;
      if (changedInfo != null)
      {
        SetChangedInfo(changedInfo, user);
        return true;
      }

      return false;
    }
  }
}
