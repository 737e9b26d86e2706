/*
 * Pairs a file path with the kind of filesystem change seen for it; equality and hashing use only
 * the path, so items for one file with different change types match.
 */
using System.IO;

namespace de.BrileTia.LSSafeGuardClient
{
    class QueueItem
    {
        public QueueItem(string file, WatcherChangeTypes type)
        {
			File = file;
			Type = type;
		}


		public string File { get; private set; }
		public WatcherChangeTypes Type { get; private set; }


        public static bool operator !=(QueueItem l, QueueItem r)
        {
            return !(l == r);
        }
        public static bool operator ==(QueueItem l, QueueItem r)
        {
            // Two nulls compare equal; exactly one null compares unequal.
            if (ReferenceEquals(l, r))
                return true;
            else if (ReferenceEquals(l, null) || ReferenceEquals(r, null))
                return false;
            else
                return l.File == r.File;
        }
		public override bool Equals(object obj)
		{
			// Any non-QueueItem, including null, gives false.
			return (obj is QueueItem) && this == (QueueItem)obj;
		}
        public override int GetHashCode()
        {
            // A null path hashes to 0, keeping equal items on equal hashes.
            return File == null ? 0 : File.GetHashCode();
        }
        public override string ToString()
		{
			return string.Format("'{0}' {1}", File, Type);
		}
	}
}
