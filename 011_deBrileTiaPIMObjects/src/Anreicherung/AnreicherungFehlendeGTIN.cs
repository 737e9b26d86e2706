/*
 * Describes one mapped row of the AnreicherungFehlendeGTIN table, which ties an AnreicherungResult
 * to a GTIN and a block of text. Each setter stores its value and then raises a property-changed
 * notification under its own property name.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.PIM.LockObjecs;


namespace de.BrileTia.PIM.Objects.Anreicherung
{
    [TableName("AnreicherungFehlendeGTIN")]
    public class AnreicherungFehlendeGTIN : IDObject, IHaveAnreicherungID
    {
        private long _AnreicherungID;
        private string _Daten;
        /// <summary>
        /// Held as a long, so leading zeros are not kept: a GTIN written as 04012345678901 is
        /// stored and read back as 4012345678901.
        /// </summary>
        private long _GTIN;
        private long _ID;

        [Mappable("idAnreicherung")]
        [Relation(typeof(AnreicherungResult), nameof(AnreicherungResult.ID))]
        public long AnreicherungID
        {
            get { return _AnreicherungID; }
            set
            {
                _AnreicherungID = value;
                RaisePropertyChanged(nameof(AnreicherungID));
            }
        }

        [Mappable("Daten", MaxStringLength = 2048)]
        public string Daten
        {
            get { return _Daten; }
            set
            {
                // The clamp helper is given this object and the property name rather than a
                // number; the 2048 limit appears only on the Mappable attribute above.
                _Daten =
                    value.ClampStringLengthToMappableMaxLength(this, nameof(Daten));
                RaisePropertyChanged(nameof(Daten));
            }
        }

        [Mappable("GTIN")]
        [Relation(typeof(ArtikelVariationBase), nameof(ArtikelVariationBase.GTIN))]
        public long GTIN
        {
            get { return _GTIN; }
            set
            {
                _GTIN = value;
                RaisePropertyChanged(nameof(GTIN));
            }
        }

        [Mappable("idAnreicherungFehlendeGTIN")]
        public override long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }
    }
}
