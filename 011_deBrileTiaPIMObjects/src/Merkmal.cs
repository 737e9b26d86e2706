using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// Ein Merkmal
    /// </summary>
    public class Merkmal : MerkmalBase
    {
        private string _NameString;
        private string _TypeString;

        /// <summary>
        /// Gibt eine vollständige und localisierte representation des maerkmals zurück.
        /// </summary>
        public string LocalizedName
        {
            get
            {
                // A non-blank NonLocalizedName wins; otherwise the translated NameString is shown,
                // which may itself be null.
                var local = NonLocalizedName;
                return !string.IsNullOrWhiteSpace(local) ? local : NameString;
            }
        }

        /// <summary>
        /// Mapped only from the parent to the repository, so this value is filled on load but is
        /// not written back.
        /// </summary>
        [Mappable("NameString", Direction = MapDirection.ParentToRepository)]
        public string NameString
        {
            get { return _NameString; }
            set
            {
                _NameString = value;
                RaisePropertyChanged("NameString");
                // LocalizedName depends on this value, so bound views must be told that it changed
                // as well.
                RaisePropertyChanged("LocalizedName");
            }
        }
        /// <summary>
        /// Die Nicht Lokalisierbare representation des Namen
        /// </summary>
        public override string NonLocalizedName
        {
            get { return base.NonLocalizedName; }
            set
            {
                base.NonLocalizedName = value;
                // This change can switch which source LocalizedName uses, so it is re-raised here.
                RaisePropertyChanged("LocalizedName");
            }
        }

        /// <summary>
        /// Die representation als wort des datentyps
        /// </summary>
        [Mappable("TypeString", Direction = MapDirection.ParentToRepository)]
        public string TypeString
        {
            get { return _TypeString; }
            set
            {
                _TypeString = value;
                RaisePropertyChanged("TypeString");
            }
        }
        /// <summary>
        /// Gibt die Localisierbare repräsentation des Merkmals in string Format zurück.
        /// </summary>
        /// <returns></returns>
        protected override string NameToString()
        {
            // ToString output follows the same fallback as LocalizedName.
            return LocalizedName;
        }
    }
}
