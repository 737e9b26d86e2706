/*
 * Holds one text of a description generator preset in table DescriptionGeneratorText, tied to the
 * preset through IDDescriptionGeneratorPreset. Unlike the filter's property of the same name, this
 * one carries no Relation attribute. Each setter stores the value and raises a change
 * notification.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    [TableName("DescriptionGeneratorText")]
    public class DescriptionGeneratorText : IDObject
    {
        private long _ID;

        [Mappable("idDescriptionGeneratorText")]
        public override long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        private long _IDDescriptionGeneratorPreset;
        [Mappable("idDescriptionGeneratorPreset")]
        public long IDDescriptionGeneratorPreset
        {
            get { return _IDDescriptionGeneratorPreset; }
            set
            {
                _IDDescriptionGeneratorPreset = value;
                RaisePropertyChanged(nameof(IDDescriptionGeneratorPreset));
            }
        }

        /// <summary>
        /// Stored as given, without the length clamping that some other texts use.
        /// </summary>
        private string _Text;
        [Mappable("Text")]
        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }
    }
}
