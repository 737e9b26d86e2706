/*
 * Extends the document type row with BezeichnungString, a text mapped only FromDatabase to the
 * same column that the base class maps as the long BezeichnungStringID.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    public class DocumentType :  DocumentTypeBase
    { 
        private string _BezeichnungString;
        [Mappable( "BezeichnungString", Direction = MapDirection.FromDatabase)]
        public string BezeichnungString
        {
            get
            {
                return _BezeichnungString;
            }
            set
            {
                _BezeichnungString = value; 
                RaisePropertyChanged( "BezeichnungString" );
            }
        }

        public DocumentType()
            : base()
        { }
    }
}
