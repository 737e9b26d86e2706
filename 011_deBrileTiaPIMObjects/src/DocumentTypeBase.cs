/*
 * Maps a DokumentType table row, with its key in idDokumentType and the BezeichnungString column
 * held as a long; each setter stores the value and then raises a change notification named after
 * the property.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    [TableName( "DokumentType" )]
    public class DocumentTypeBase : Core.IDObject
    {
        private long _BezeichnungStringID;
        [Mappable( "BezeichnungString" )]
        public long BezeichnungStringID
        {
            get
            {
                return _BezeichnungStringID;
            }
            set
            {
                _BezeichnungStringID = value;
                RaisePropertyChanged( "BezeichnungStringID" );
            }
        }


        private long _ID;

        [Mappable( "idDokumentType" )]
        public override long ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
                RaisePropertyChanged( "ID" );
            }
        }
    }
}
