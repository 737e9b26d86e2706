/*
 * Adds a count of features, AnzahlMerkmale, to the variation. The mapper handles this value only
 * in the Output direction, and setting it raises a change notification.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    public class ArtikelVariation : ArtikelVariationBase
    {
        private int _AnzahlMerkmale;
        [Mappable(nameof(AnzahlMerkmale), Direction = MapDirection.Output)]
        public int AnzahlMerkmale
        {
            get { return _AnzahlMerkmale; }
            set
            {
                _AnzahlMerkmale = value;
                RaisePropertyChanged(nameof(AnzahlMerkmale));
            }
        }
    }
}
