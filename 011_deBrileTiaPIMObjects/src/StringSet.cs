/*
 * Maps a StringSet row by its ID alone; this auto-property raises no change notification.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    [TableName("StringSet")]
    public class StringSet : IDObject
    {
        [Mappable("idStringSet")]
        public override long ID
        {
            get;
            set;
        }
    }
}
