/*
 * Maps a supplier of the Lieferanten table to an object whose short and full names pass through a
 * length clamp on every set, and formats the two names for display. TitleCase is handled here;
 * every other format is passed on to MerkmalStringFormatHelper.
 */
using System.Globalization;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// A supplier with its short and full name.
    /// </summary>
    [TableName("Lieferanten")]
    public class LieferantBase : IDAddedChangedObject
    {
        private long _ID;
        private string _Kurzname;
        private string _Name;

        [Mappable("idLieferant")]
        public override long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        [Mappable("s_LieferantKurzname", MaxStringLength = 16)]
        public string Kurzname
        {
            get { return _Kurzname; }
            set
            {
                _Kurzname = value.ClampStringLengthToMappableMaxLength(this, nameof(Kurzname));
                RaisePropertyChanged(nameof(Kurzname));
            }
        }

        [Mappable("s_LieferantName", MaxStringLength = 128)]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value.ClampStringLengthToMappableMaxLength(this, nameof(Name));
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Short and full name in the given format; TitleCase gives the full name in title case.
        /// </summary>
        public string ToString(MerkmalStringFormat format)
        {
            // ToTitleCase leaves words that are written entirely in capitals unchanged, so the
            // name is lowercased first: "MÜLLER GMBH" becomes "müller gmbh" and then "Müller
            // Gmbh". A null Name gives an empty string.
            if (format == MerkmalStringFormat.TitleCase)
                return CultureInfo.CurrentCulture.TextInfo.ToTitleCase((Name ?? "").ToLower());
            return MerkmalStringFormatHelper.ToString(Kurzname, Name, format);
        }
    }

    /// <summary>
    /// Adds nothing to LieferantBase.
    /// </summary>
    public class Lieferant : LieferantBase
    {
    }
}
