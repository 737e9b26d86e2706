using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// A country, the language of the localized strings.
    /// </summary>
    [TableName("Land")]
    public class Land : IDObject
    {
        private long _ID;

        [Mappable("idLand")]
        public override long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }
    }
}
