/*
 * Maps a feature of the Merkmale table, keyed by the column i_ID, to an object whose text form is
 * its untranslated name.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// A feature (Merkmal) with the name that is not translated.
    /// </summary>
    [TableName("Merkmale")]
    public class MerkmalBase : IDAddedChangedObject, INonLocalizedName
    {
        private long _ID;
        private string _NonLocalizedName;

        [Mappable("i_ID")]
        public override long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        [Mappable("s_NonLocalizedName")]
        public virtual string NonLocalizedName
        {
            get { return _NonLocalizedName; }
            set
            {
                _NonLocalizedName = value;
                RaisePropertyChanged(nameof(NonLocalizedName));
            }
        }

        /// <summary>
        /// ToString goes through this hook, so a derived class can override it to show another
        /// name. Here it returns NonLocalizedName, which is null until it is set.
        /// </summary>
        protected virtual string NameToString()
        {
            return NonLocalizedName;
        }

        public override string ToString()
        {
            return NameToString();
        }
    }
}
