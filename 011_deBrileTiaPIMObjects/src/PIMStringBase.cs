/*
 * Maps a row of the String table: one Value for each pair of country ID and string-set ID, both
 * marked as primary key. Each setter stores its value and then raises a change notification.
 */
using System;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    [TableName("String")]
    public class PIMStringBase : MappableNotifyBase
    {
        private long _IDLand;
        private long _IDStringSet;
        private string _Value;

        [Mappable("idLand")]
        [PrimaryKey]
        [Relation(typeof(Land), nameof(Land.ID))]
        public long IDLand
        {
            get { return _IDLand; }
            set
            {
                _IDLand = value;
                RaisePropertyChanged(nameof(IDLand));
            }
        }

        /// <summary>
        /// Unlike IDLand, this key column declares no Relation, although StringSet maps its own ID
        /// to the same column name, idStringSet.
        /// </summary>
        [Mappable("idStringSet")]
        [PrimaryKey]
        public long IDStringSet
        {
            get { return _IDStringSet; }
            set
            {
                _IDStringSet = value;
                RaisePropertyChanged(nameof(IDStringSet));
            }
        }

        [Mappable("Value")]
        public string Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }
    }
}
