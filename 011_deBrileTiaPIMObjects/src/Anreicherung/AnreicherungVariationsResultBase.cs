/*
 * Describes one row of the AnreicherungVariationsResult table, keyed by AnreicherungID and
 * ArtikelvariationID. Each key part is marked as a primary key and related to the ID of
 * AnreicherungResult or ArtikelVariationBase. The row also carries ResultFlags. Every setter
 * assigns its field and then raises a change notification naming the property. IHaveAnreicherungID
 * lets code set AnreicherungID without knowing this type.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects.Anreicherung
{
    [TableName("AnreicherungVariationsResult")]
    public class AnreicherungVariationsResultBase : MappableNotifyBase, IHaveAnreicherungID
    {
        private long _AnreicherungID;
        private long _ArtikelvariationID;
        private AnreicherungResultFlags _ResultFlags;

        [Mappable("idAnreicherung")]
        [PrimaryKey()]
        [Relation(typeof(AnreicherungResult), "ID")]
        public long AnreicherungID
        {
            get { return _AnreicherungID; }
            set
            {
                _AnreicherungID = value;
                RaisePropertyChanged("AnreicherungID");
            }
        }

        /// <summary>
        /// With AnreicherungID this forms a two-part key, so one Anreicherung can hold rows for
        /// many variations.
        /// </summary>
        [Mappable("idArtikelVariationen")]
        [PrimaryKey()]
        [Relation(typeof(ArtikelVariationBase), "ID")]
        public long ArtikelvariationID
        {
            get { return _ArtikelvariationID; }
            set
            {
                _ArtikelvariationID = value;
                RaisePropertyChanged("ArtikelvariationID");
            }
        }

        [Mappable("ResultFlags")]
        public AnreicherungResultFlags ResultFlags
        {
            get { return _ResultFlags; }
            set
            {
                _ResultFlags = value;
                RaisePropertyChanged("ResultFlags");
            }
        }
    }
}
