/*
 * Maps a VariationPicture row: a picture linked by VariationID to an article variation. It has a
 * name that passes through a length clamp, an optional image type, and a flag that marks the main
 * picture.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// A picture of an article variation.
    /// </summary>
    [TableName("VariationPicture")]
    public class VariationPicture : IDObject
    {
        private long _ID;
        private long _VariationID;
        private string _Name;
        private ImageType? _Type;
        private bool _IstHauptbild;

        [Mappable("idVariationPicture")]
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
        /// Relation ties this column to ArtikelVariationBase.ID. The value is a plain long that
        /// stays 0 until it is set.
        /// </summary>
        [Mappable("i_idArtikelVariation")]
        [Relation(typeof(ArtikelVariationBase), nameof(ArtikelVariationBase.ID))]
        public long VariationID
        {
            get { return _VariationID; }
            set
            {
                _VariationID = value;
                RaisePropertyChanged(nameof(VariationID));
            }
        }

        [Mappable("s_PictureName", MaxStringLength = 128)]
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
        /// This is nullable, so a picture can have no type at all; null is distinct from every
        /// ImageType value.
        /// </summary>
        [Mappable("i_PictureType")]
        public ImageType? Type
        {
            get { return _Type; }
            set
            {
                _Type = value;
                RaisePropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        /// Setting this flag on one picture does not change it on other pictures of the same
        /// variation.
        /// </summary>
        [Mappable("b_IstHauptbild")]
        public bool IstHauptbild
        {
            get { return _IstHauptbild; }
            set
            {
                _IstHauptbild = value;
                RaisePropertyChanged(nameof(IstHauptbild));
            }
        }
    }
}
