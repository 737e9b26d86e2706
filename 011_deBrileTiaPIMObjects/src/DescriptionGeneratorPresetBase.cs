/*
 * Stores a description generator preset as a row of table DescriptionGeneratorPreset, with a name,
 * an optional country reference and a selection type. Each setter stores the value and raises a
 * change notification under the property's name.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    [TableName("DescriptionGeneratorPreset")]
    public class DescriptionGeneratorPresetBase : IDObject
    {
        #region DB

        private long _ID;

        [Mappable("idDescriptionGeneratorPreset")]
        public override long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        private string _Bezeichnung;
        [Mappable("Bezeichnung")]
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set
            {
                _Bezeichnung = value;
                RaisePropertyChanged(nameof(Bezeichnung));
            }
        }

        /// <summary>
        /// Nullable, so a preset can exist without a country, and the Relation points at Land by
        /// the name ID.
        /// </summary>
        private long? _IDLand;
        [Mappable("idLand")]
        [Relation(typeof(Land), nameof(ID))]
        public long? IDLand
        {
            get { return _IDLand; }
            set
            {
                _IDLand = value;
                RaisePropertyChanged(nameof(IDLand));
            }
        }

        /// <summary>
        /// Mapped from column DescriptionGeneratorPresetSelectionType, and a new instance holds the
        /// enum's default value until one is set.
        /// </summary>
        private DescriptionGeneratorPresetSelectionType _DescriptionGeneratorPresetSelectionType;
        [Mappable("DescriptionGeneratorPresetSelectionType")]
        public DescriptionGeneratorPresetSelectionType DescriptionGeneratorPresetSelectionType
        {
            get { return _DescriptionGeneratorPresetSelectionType; }
            set
            {
                _DescriptionGeneratorPresetSelectionType = value;
                RaisePropertyChanged(nameof(DescriptionGeneratorPresetSelectionType));
            }
        }
        #endregion
    }
}
