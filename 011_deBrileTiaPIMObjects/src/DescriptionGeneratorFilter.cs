/*
 * Stores one filter row of table DescriptionGeneratorFilter that ties a DescriptionGeneratorPreset
 * to an optional article, supplier and feature. Only IDDescriptionGeneratorPreset is non-nullable,
 * and the other three references may stay null. Every setter stores the value and raises a change
 * notification.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    [TableName("DescriptionGeneratorFilter")]
    public class DescriptionGeneratorFilter : IDObject
    {
        #region DB

        private long _ID;
        /// <summary>
        /// ID
        /// </summary>
        [Mappable("idDescriptionGeneratorFilter")]
        public override long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        /// <summary>
        /// Nullable, so a filter row can carry no article reference.
        /// </summary>
        private long? _IDArtikel;
        /// <summary>
        /// The Relations in this class name the target's key with nameof(ID), which evaluates to
        /// the string ID.
        /// </summary>
        [Mappable("idArtikel")]
        [Relation(typeof(ArtikelBase), nameof(ID))]
        public virtual long? IDArtikel
        {
            get { return _IDArtikel; }
            set
            {
                _IDArtikel = value;
                RaisePropertyChanged(nameof(IDArtikel));
            }
        }

        /// <summary>
        /// Non-nullable, so every filter row carries a preset ID, and a new instance holds 0 until
        /// one is set.
        /// </summary>
        private long _IDDescriptionGeneratorPreset;
        [Mappable("idDescriptionGeneratorPreset")]
        [Relation(typeof(DescriptionGeneratorPreset), nameof(ID))]
        public virtual long IDDescriptionGeneratorPreset
        {
            get { return _IDDescriptionGeneratorPreset; }
            set
            {
                _IDDescriptionGeneratorPreset = value;
                RaisePropertyChanged(nameof(IDDescriptionGeneratorPreset));
            }
        }

        private long? _IDLieferant;
        [Mappable("idLieferant")]
        [Relation(typeof(LieferantBase), nameof(ID))]
        public virtual long? IDLieferant
        {
            get { return _IDLieferant; }
            set
            {
                _IDLieferant = value;
                RaisePropertyChanged(nameof(IDLieferant));
            }
        }

        private long? _IDMerkmal;
        [Mappable("idMerkmal")]
        [Relation(typeof(MerkmalBase), nameof(ID))]
        public virtual long? IDMerkmal
        {
            get { return _IDMerkmal; }
            set
            {
                _IDMerkmal = value;
                RaisePropertyChanged(nameof(IDMerkmal));
            }
        }

        #endregion
    }
}
