using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// One stored article of a supplier; its rating comes from what the derived classes know.
    /// </summary>
    [TableName("Artikel")]
    public class ArtikelBase : RatableIDAddedChangedObject
    {
        private long _ID;
        private long _BeschreibungStringID;
        private long _LieferantID;

        [Mappable("idArtikel")]
        public override long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        [Mappable("i_idBeschreibungStringSet")]
        [Relation(typeof(StringSet), nameof(StringSet.ID))]
        public long BeschreibungStringID
        {
            get { return _BeschreibungStringID; }
            set
            {
                _BeschreibungStringID = value;
                RaisePropertyChanged(nameof(BeschreibungStringID));
            }
        }

        [Mappable("i_idLieferantArtikel")]
        [Relation(typeof(LieferantBase), nameof(LieferantBase.ID))]
        public long LieferantID
        {
            get { return _LieferantID; }
            set
            {
                _LieferantID = value;
                RaisePropertyChanged(nameof(LieferantID));
            }
        }

        /// <summary>
        /// The stored article itself adds no points; Artikel rates its description and variations.
        /// </summary>
        protected override void GenerateRating(ref int rating, ref int max)
        {
        }
    }
}
