using System;

namespace de.BrileTia.PIM.Objects
{
  /// <summary>
  /// The prefix to use in a format info string.
  /// </summary>
  [AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
  public class FormatInfoNamePrefixAttribute : Attribute
  {
    /// <summary>
    /// The attribute is inherited by subclasses and may appear only once per class, so a class has
    /// at most one prefix.
    /// </summary>
    public FormatInfoNamePrefixAttribute(String s)
    {
      this.Prefix = s;
    }

    /// <summary>
    /// A Prefix for the formatinfo which will be prepended before the string.
    /// </summary>
    public String Prefix { get; }
  }
}
