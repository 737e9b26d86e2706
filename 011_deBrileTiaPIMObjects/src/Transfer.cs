/*
 * Abstract base for a mapped transfer record that holds a count, a date, a direction, a type, a
 * short info text and the ID of the related user. Each setter stores its value first and then
 * raises a property-changed notification, so listeners see the new value when they are notified.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    public abstract class Transfer : IDObject
    {
        private int _Count;
        private DateTime _Date;
        private TransferDirection _Direction;
        private long _ID;
        private string _Info;

        /// <summary>
        /// The field and the column are spelled TransferTyp while the property is TransferType; the
        /// notification in the setter must use the property name.
        /// </summary>
        private TransferType _TransferTyp;

        private long _UserID;

        [Mappable("Count")]
        public int Count
        {
            get
            {
                return _Count;
            }
            set
            {
                _Count = value;
                RaisePropertyChanged(nameof(Count));
            }
        }

        [Mappable("Date")]
        public DateTime Date
        {
            get
            {
                return _Date;
            }
            set
            {
                _Date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        [Mappable("i_TransferDirection")]
        public TransferDirection Direction
        {
            get
            {
                return _Direction;
            }
            set
            {
                _Direction = value;
                RaisePropertyChanged(nameof(Direction));
            }
        }

        [Mappable("i_ID")]
        public override long ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        [Mappable("s_TransferInfo", MaxStringLength = 45)]
        public string Info
        {
            get
            {
                return _Info;
            }
            set
            {
                // The clamp helper is passed this object and the property name; the limit of 45
                // for this column is stated only on the Mappable attribute.
                _Info = value.ClampStringLengthToMappableMaxLength(this, nameof(Info));
                RaisePropertyChanged(nameof(Info));
            }
        }

        [Mappable("TransferTyp")]
        public TransferType TransferType
        {
            get
            {
                return _TransferTyp;
            }
            set
            {
                _TransferTyp = value;
                // This is a plain string rather than nameof, so renaming the property without
                // editing this literal would send a notification for a name that no longer exists.
                RaisePropertyChanged("TransferType");
            }
        }

        [Mappable("i_idUser")]
        [Relation(typeof(User), nameof(User.ID))]
        public long UserID
        {
            get
            {
                return _UserID;
            }
            set
            {
                _UserID = value;
                RaisePropertyChanged(nameof(UserID));
            }
        }
    }
}
