using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects.Anreicherung
{
    /// <summary>
    /// One enrichment run; its results refer to it by ID.
    /// </summary>
    [TableName("AnreicherungResult")]
    public class AnreicherungResult : IDObject
    {
        private long _ID;

        [Mappable("idAnreicherung")]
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
