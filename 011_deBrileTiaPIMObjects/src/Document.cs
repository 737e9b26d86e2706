/*
 * Adds the type name string to DocumentBase, mapped from TypeName in the Output direction only and
 * raising a change notification when set.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    public class Document : DocumentBase
    {
        private string _TypeNameString;
        [Mappable("TypeName", Direction = MapDirection.Output)]
        public string TypeNameString
        {
            get { return _TypeNameString; }
            set
            {
                _TypeNameString = value;
                RaisePropertyChanged(nameof(TypeNameString));
            }
        }
    }
}
