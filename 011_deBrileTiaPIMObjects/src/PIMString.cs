/*
 * Extends the String table row with the country's name, which is mapped with
 * MapDirection.ReadOnly, while the inherited key and value columns declare no direction.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    public class PIMString : PIMStringBase
    {
        private string _LandBezeichnung;

        [Mappable("LandBezeichnung", Direction = MapDirection.ReadOnly)]
        public string LandBezeichnung
        {
            get { return _LandBezeichnung; }
            set
            {
                _LandBezeichnung = value;
                RaisePropertyChanged(nameof(LandBezeichnung));
            }
        }
    }
}
