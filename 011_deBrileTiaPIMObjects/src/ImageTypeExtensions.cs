using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using de.BrileTia.Core.Text;

namespace de.BrileTia.PIM.Objects
{
  /// <summary>
  /// Helper to handle imagetype enum.
  /// </summary>
  public static class ImageTypeExtensions
  {
    /// <summary>
    /// Gibt das Dateidialogfilter zurück, welcher für das Öffnen von images gültig ist.
    /// </summary>
    /// <returns></returns>
    public static string FileDialogFilter()
    {
      var sb = new StringBuilder();
      // The filter has the form "IMG|*.ext1;*.ext2", with one entry for each extension of every
      // ImageType, separated by semicolons.
      sb.Append("IMG|");

      de.BrileTia.Core.Text.JoinHelper.Join(
        GetFileExtensionsList(),
        () => sb.Append(";"),
        e =>
        {
          sb.Append('*');
          sb.Append(e);
        });

      return sb.ToString();
    }

    /// <summary>
    /// Find the image type for the given name.
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static ImageType? FindType(string fileName)
    {
      // The extension is upper-cased and includes the dot, so a match needs FileExtensionAttribute
      // values written the same way; a name without an extension gives null.
      var ext = Path.GetExtension(fileName).ToUpper();

      foreach (ImageType type in Enum.GetValues(typeof (ImageType)))
      {
        foreach (var imgExt in type.GetFileExtensions())
          if (imgExt == ext)
            return type;
      }
      return null;
    }

    /// <summary>
    /// Gibt die erste bekannte Dateierweiterung für diesen Typ zurück.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetFileExtension(this ImageType type)
    {
      // Throws InvalidOperationException when the enum member has no FileExtensionAttribute.
      return type.GetFileExtensions().First();
    }

    /// <summary>
    /// Gibt die Array von Dateierweiterung für diesen Typ zurück.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static IEnumerable<string> GetFileExtensions(this ImageType type)
    {
      // A value not defined in ImageType has no field and is rejected with
      // ArgumentOutOfRangeException; the check runs only when the sequence is first enumerated.
      var fi = typeof (ImageType).GetField(type.ToString());
      if (fi == null) throw new ArgumentOutOfRangeException("type");

      foreach (
        FileExtensionAttribute fa in
          Attribute.GetCustomAttributes(fi, typeof (FileExtensionAttribute)))
      {
        yield return fa.Extension;
      }
    }

    /// <summary>
    /// Gibt alle bekannten Dateinamenerweiterungen zurück.
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<string> GetFileExtensionsList()
    {
      var list = new List<string>();

      // Extensions are listed in enum order, so duplicates across types are kept.
      foreach (ImageType type in Enum.GetValues(typeof (ImageType)))
      {
        list.AddRange(type.GetFileExtensions());
      }

      return list;
    }

    /// <summary>
    /// Gibt den Mime-Type für die Datei zurück.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetMimeType(this ImageType type)
    {
      var fi = typeof (ImageType).GetField(type.ToString());
      if (fi == null) throw new ArgumentOutOfRangeException("type");

      var ma =
        (MimeTypeAttribute) Attribute.GetCustomAttribute(fi, typeof (MimeTypeAttribute));

      // Every enum member used here needs a MimeTypeAttribute, otherwise this throws.
      if (ma == null) throw new ArgumentOutOfRangeException("type");
      return ma.MimeType;
    }

    /// <summary>
    /// Returns the size in pixel for this size.
    /// </summary>
    /// <param name="size"></param>
    /// <returns></returns>
    public static Size? GetSizeInPixel(this ImageSize size)
    {
      switch (size)
      {
        case ImageSize.Small:
          return new Size(128, 128);

        case ImageSize.Medium:
          return new Size(256, 256);

        case ImageSize.Large:
          return new Size(512, 512);

        // Original has no fixed pixel size, so callers must handle null.
        case ImageSize.Original:
          return null;

        default:
          throw new InvalidOperationException("Unsupported size!");
      }
    }
  }
}
