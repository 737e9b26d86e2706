/*
 * Maps one row of the UserLieferantenEinschraenkung table, pairing a user ID with a LieferantBase
 * ID. The two columns together form the primary key, so each user and supplier pair can appear
 * only once. Each setter raises a change notification after storing its value.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    [TableName("UserLieferantenEinschraenkung")]
    public class UserLieferantenEinschraenkung : MappableNotifyBase
    {
        private long _IDLieferant;
        private long _IDUser;

        [Mappable("idLieferant")]
        [PrimaryKey]
        [Relation(typeof(LieferantBase), nameof(LieferantBase.ID))]
        public long IDLieferant
        {
            get { return _IDLieferant; }
            set
            {
                _IDLieferant = value;
                RaisePropertyChanged(nameof(IDLieferant));
            }
        }

        [Mappable("idUser")]
        [PrimaryKey]
        [Relation(typeof(User), nameof(User.ID))]
        public long IDUser
        {
            get { return _IDUser; }
            set
            {
                _IDUser = value;
                RaisePropertyChanged(nameof(IDUser));
            }
        }
    }
}
