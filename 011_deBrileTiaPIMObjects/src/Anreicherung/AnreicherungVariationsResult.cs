/*
 * Adds Artikelname, LieferantName and SKU to the variation result row; each is mapped with Read
 * direction, and each setter stores the value and then raises a change notification carrying the
 * property name.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects.Anreicherung
{
    public class AnreicherungVariationsResult : AnreicherungVariationsResultBase
    {
        private string _Artikelname;
        private string _LieferantName;
        private string _SKU;

        [Mappable("Artikelname", Direction = MapDirection.Read)]
        public string Artikelname
        {
            get { return _Artikelname; }
            set
            {
                _Artikelname = value;
                RaisePropertyChanged("Artikelname");
            }
        }

        [Mappable("LieferantName", Direction = MapDirection.Read)]
        public string LieferantName
        {
            get { return _LieferantName; }
            set
            {
                _LieferantName = value;
                RaisePropertyChanged("LieferantName");
            }
        }

        /// <summary>
        /// Column VarSKU feeds property SKU; the notification string is the property name SKU, not
        /// the column name.
        /// </summary>
        [Mappable("VarSKU", Direction = MapDirection.Read)]
        public string SKU
        {
            get { return _SKU; }
            set
            {
                _SKU = value;
                RaisePropertyChanged("SKU");
            }
        }
    }
}
