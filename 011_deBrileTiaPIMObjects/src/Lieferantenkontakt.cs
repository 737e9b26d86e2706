/*
 * Holds one supplier contact as a mappable record for the "Lieferantenkontakt" table, and takes
 * its added/changed audit fields from IDAddedChangedObject. Every property is backed by a private
 * field. Each setter stores the new value and then raises PropertyChanged with the property's own
 * name. String setters with a MaxStringLength first pass the value through
 * ClampStringLengthToMappableMaxLength, handing it this object and the property name.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core;

namespace de.BrileTia.PIM.Objects
{
  /// <summary>
  /// Identifiziert einen Lieferantenkontakt.
  /// </summary>
  [TableName("Lieferantenkontakt")]
  public class Lieferantenkontakt : IDAddedChangedObject
  {
    /// <summary>
    /// These fields are written only by the matching setters, so every change goes through the
    /// notification below.
    /// </summary>
    private string _Bezeichnung;

    private string _EMail, _Fax;

    private long _ID;

    private Kontaktkategorie _Kategorie;

    private long _LieferantID;

    private string _Mobile, _Name, _Notiz, _PLZOrt, _Strasse, _Telefon, _Web;

    /// <summary>
    /// Bezeichnung des Kontakts
    /// </summary>
    [Mappable("Bezeichnung", MaxStringLength = 64)]
    public string Bezeichnung
    {
      get { return _Bezeichnung; }
      set
      {
        // The name string must stay identical to the property name, because it is what tells the
        // helper which property's Mappable settings to use.
        _Bezeichnung = value.ClampStringLengthToMappableMaxLength(this, "Bezeichnung");
        // The value is stored before the event is raised, so a listener that reads Bezeichnung
        // inside the handler already sees the new value.
        RaisePropertyChanged("Bezeichnung");
      }
    }

    /// <summary>
    /// E-Mail-Adresse des Kontakts
    /// </summary>
    [Mappable("EMail", MaxStringLength = 128)]
    public string EMail
    {
      get { return _EMail; }
      set
      {
        // EMail and Web are mapped with a limit of 128, while the other contact strings use 64.
        _EMail = value.ClampStringLengthToMappableMaxLength(this, "EMail");
        RaisePropertyChanged("EMail");
      }
    }

    /// <summary>
    /// Fax des Kontakts
    /// </summary>
    [Mappable("Fax", MaxStringLength = 64)]
    public string Fax
    {
      get { return _Fax; }
      set
      {
        _Fax = value.ClampStringLengthToMappableMaxLength(this, "Fax");
        RaisePropertyChanged("Fax");
      }
    }

    /// <summary>
    /// ID des Kontakts
    /// </summary>
    [Mappable("idLieferantenkontakt")]
    public override long ID
    {
      get { return _ID; }
      set
      {
        // The key is kept in its own field and raises "ID" like any other column, so a change of
        // key also reaches listeners.
        _ID = value;
        RaisePropertyChanged("ID");
      }
    }

    /// <summary>
    /// Typ des Kontakts
    /// </summary>
    [Mappable("Kategorie")]
    public Kontaktkategorie Kategorie
    {
      get { return _Kategorie; }
      set
      {
        // Kategorie is stored as given, with no clamping or range check.
        _Kategorie = value;
        RaisePropertyChanged("Kategorie");
      }
    }

    /// <summary>
    /// ID des zugehörigen Lieferanten
    /// </summary>
    [Mappable("idLieferant")]
    public long LieferantID
    {
      get { return _LieferantID; }
      set
      {
        // This is the supplier's ID; the setter does not check that such a supplier exists.
        _LieferantID = value;
        RaisePropertyChanged("LieferantID");
      }
    }

    /// <summary>
    /// Mobil des Kontakts
    /// </summary>
    [Mappable("Mobile", MaxStringLength = 64)]
    public string Mobile
    {
      get { return _Mobile; }
      set
      {
        _Mobile = value.ClampStringLengthToMappableMaxLength(this, "Mobile");
        RaisePropertyChanged("Mobile");
      }
    }

    /// <summary>
    /// Name des Kontakts
    /// </summary>
    [Mappable("Name", MaxStringLength = 64)]
    public string Name
    {
      get { return _Name; }
      set
      {
        _Name = value.ClampStringLengthToMappableMaxLength(this, "Name");
        RaisePropertyChanged("Name");
      }
    }

    /// <summary>
    /// Notiz des Kontakts
    /// </summary>
    [Mappable("Notiz")]
    [CArrayLength(1024)]
    public string Notiz
    {
      get { return _Notiz; }
      set
      {
        // Notiz is stored unchanged. Its Mappable attribute has no MaxStringLength, and its length
        // bound comes only from CArrayLength(1024).
        _Notiz = value;
        RaisePropertyChanged("Notiz");
      }
    }

    /// <summary>
    /// PLZ/Ort des Kontakts
    /// </summary>
    [Mappable("PLZOrt", MaxStringLength = 64)]
    public string PLZOrt
    {
      get { return _PLZOrt; }
      set
      {
        _PLZOrt = value.ClampStringLengthToMappableMaxLength(this, "PLZOrt");
        RaisePropertyChanged("PLZOrt");
      }
    }

    /// <summary>
    /// Strasse des Kontakts
    /// </summary>
    [Mappable("Strasse", MaxStringLength = 64)]
    public string Strasse
    {
      get { return _Strasse; }
      set
      {
        _Strasse = value.ClampStringLengthToMappableMaxLength(this, "Strasse");
        RaisePropertyChanged("Strasse");
      }
    }

    /// <summary>
    /// Telefon des Kontakts
    /// </summary>
    [Mappable("Telefon", MaxStringLength = 64)]
    public string Telefon
    {
      get { return _Telefon; }
      set
      {
        _Telefon = value.ClampStringLengthToMappableMaxLength(this, "Telefon");
        RaisePropertyChanged("Telefon");
      }
    }

    /// <summary>
    /// Web des Kontakts
    /// </summary>
    [Mappable("Web", MaxStringLength = 128)]
    public string Web
    {
      get { return _Web; }
      set
      {
        // Web is clamped against its own 128 limit, looked up by the name "Web".
        _Web = value.ClampStringLengthToMappableMaxLength(this, "Web");
        RaisePropertyChanged("Web");
      }
    }
  }
}
