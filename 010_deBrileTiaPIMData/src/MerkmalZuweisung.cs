/*
 * Pairs a MERKMALTYPE with a type ID and raises change notifications on set.
 */
namespace de.BrileTia.PIM.Data
{
	using de.BrileTia.Core.UI;
	using de.BrileTia.Infoman.DBA;
	using System;

	[Serializable]
	public class MerkmalZuweisung : NotifyBase
	{
		public MERKMALTYPE Type
		{
			get { return _Type; }
			set { _Type = value; RaisePropertyChanged("Type"); }
		}
		public long? TypeID
		{
			get
			{
				// When TypeID is unset, it is filled once from MerkmalTypeMap without a
				// notification. After that it stays fixed even if Type changes later.
				if (!_TypeID.HasValue)
				{
					_TypeID = MerkmalTypeMap.GetTypeID(Type);
				}

				return _TypeID;
			}
			set { _TypeID = value; RaisePropertyChanged("TypeID"); }
		}
		private MERKMALTYPE _Type;
		private long? _TypeID;
	}
}
