/*
 * Adds LandName to the preset as a value the mapper handles only in the Output direction, beside
 * the IDLand reference kept in the base class.
 */
using de.BrileTia.Core.Mapper;
using Newtonsoft.Json;

namespace de.BrileTia.PIM.Objects
{
    public class DescriptionGeneratorPreset : DescriptionGeneratorPresetBase
    {
        private string _LandName;
        [Mappable(nameof(LandName), Direction = MapDirection.Output)]
        public string LandName
        {
            get { return _LandName; }
            set
            {
                _LandName = value;
                RaisePropertyChanged(nameof(LandName));
            }
        }
    }
}
