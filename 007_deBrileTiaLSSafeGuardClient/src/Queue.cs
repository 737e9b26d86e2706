/*
 * Holds pending file-change items in a list guarded by a private lock. Callers normally enter
 * through Add(file, type) or AddCheckBlacklist, which drop any path containing a blacklist
 * fragment; Add then skips duplicates and appends in arrival order. GetFirstOrDefault yields the
 * oldest item, and Remove takes an item out. Settings come from the config passed in at
 * construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace de.BrileTia.LSSafeGuardClient
{
    class Queue : IEnumerable<QueueItem>
    {
        LSSafeGuardConfig config;
        List<QueueItem> internalList = new List<QueueItem>();

        object lockObj = null;

        public Queue(LSSafeGuardConfig config)
        {
            lockObj = new object();
            this.config = config;
        }

        public int Count
        {
            get
            {
                return internalList.Count;
            }
        }

        public void Add(QueueItem item)
        {
            lock (lockObj)
            {
                // The duplicate check runs inside the lock so two concurrent adds of an equal item
                // cannot both pass it; equality is QueueItem's == operator.
                if (Contains(item) == false)
                {
                    LSSafeGuard.AdvancedLogMessage("Adding " + item.ToString() + " to queue", EventLogEntryType.Information);
                    internalList.Add(item);
                }
            }
        }

        public void Add(string file, WatcherChangeTypes type)
        {
            AddCheckBlacklist(new QueueItem(file, type));
        }

        public void AddCheckBlacklist(QueueItem item)
        {
            if (CheckIfFileIsOnBlacklist(item.File))
            {
                LSSafeGuard.AdvancedLogMessage("Ignoring " + item.ToString(), EventLogEntryType.Information);
                return;
            }
            Add(item);
        }

        public IEnumerator<QueueItem> GetEnumerator()
        {
            return internalList.GetEnumerator();
        }

        public void Remove(QueueItem item)
        {
            // This only logs when deletes are disabled; the item is still removed below.
            if (config.EnableFileDelete == false && item.Type == WatcherChangeTypes.Deleted)
                LSSafeGuard.AdvancedLogMessage("Delete disabled ignoring" + item.ToString(), EventLogEntryType.Information);
            lock (lockObj)
            {
                internalList.Remove(item);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return internalList.GetEnumerator();
        }

        /// <summary>
        /// Returns the oldest entry without removing it, or null when the list is empty.
        /// </summary>
        internal QueueItem GetFirstOrDefault()
        {
            if (internalList.Count > 0)
                return internalList[0];
            else
                return null;
        }

        private bool CheckIfFileIsInTimedUploads(string toCheck)
        {
            if (config.TimedUploads == null || config.TimedUploads.Files == null || config.TimedUploads.Files.Count == 0)
                return false;

            foreach (string s in config.TimedUploads.Files)
            {
                // The direction matters: this is true when a configured entry starts with toCheck,
                // e.g. entry "C:\logs\a.txt" with toCheck "C:\logs". Case is ignored.
                if (s.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }

        private bool CheckIfFileIsOnBlacklist(string toCheck)
        {
            if (config.FileBlacklist == null)
                return false;

            foreach (string s in config.FileBlacklist)
            {
                // Substring match ignoring case, so entry ".tmp" rejects "C:\data\A.TMP" and any
                // path with ".tmp" in a folder name. A null blacklist lets everything through.
                if (toCheck.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Linear scan, called only from Add while lockObj is held.
        /// </summary>
        private bool Contains(QueueItem search)
        {
            foreach (var item in internalList)
            {
                if (search == item)
                    return true;
            }
            return false;
        }
    }
}
