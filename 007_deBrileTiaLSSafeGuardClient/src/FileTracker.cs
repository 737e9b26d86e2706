/*
 * Keeps a persistent record of each uploaded file: its upper-cased path, the time of the last
 * upload attempt and a result message. Each record is a fixed-size binary block laid out by
 * FileInfoStruct, stored in a file next to the executable. The constructor opens that file for the
 * object's lifetime, and the first access to Files reads every record into a dictionary. AddFile
 * updates or creates an entry, and SaveInfo writes just that record back, either over its
 * remembered offset or at the end of the file. All reads and writes of the shared stream are
 * serialized by lockObj.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace de.BrileTia.LSSafeGuardClient
{
    public class FileTracker : IDisposable
    {
        public const string FileName = "LSSafeGuardFileTracker.dba";
        
        public static readonly string FilePath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), FileName); 

        /// <summary>
        /// Keyed by upper-cased file name; stays null until the Files property loads it.
        /// </summary>
        private Dictionary<string, FileInfo> _Files;

        /// <summary>
        /// Stays open until Dispose; FileShare.Read lets other processes read the tracker file but
        /// not write to it.
        /// </summary>
        private FileStream fileStream;
        private object lockObj = new object();

        public FileTracker()
        {
            // OpenOrCreate means the file exists from here on, so on a first run LoadFile finds an
            // empty file rather than none.
            fileStream = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
        }

        private Dictionary<string, FileInfo> Files
        {
            get
            {
                // Lazy load: the first GetFileInfo or AddFile reads the whole file, and later
                // calls use the cached dictionary.
                if(_Files == null)
                    _Files = LoadFile();
                return _Files;
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the lookup, the dictionary update or the write
        /// fails.
        /// </summary>
        public bool AddFile(string fileName, string message)
        {
            try
            {
                var fileInfo = GetFileInfo(fileName);
                if (fileInfo == null)
                {
                    // Upper-casing here and in GetFileInfo makes lookups ignore case, so "a.ls"
                    // and "A.LS" share one record. A new entry carries FilePosition -1, which
                    // tells SaveInfo to append it.
                    fileInfo = new FileInfo { FileName = fileName.ToUpper() };
                    Files.Add(fileInfo.FileName, fileInfo);
                }
                fileInfo.ChangeTime = DateTime.Now;
                fileInfo.Message = message;
                SaveInfo(fileInfo);
                return true;
            }
            catch (Exception ) {
                return false;
            }
        }

        public void Dispose()
        {
            fileStream.Dispose();
        }
        
        public FileInfo GetFileInfo(string filename)
        {
            // Must match the upper-casing in AddFile; stored names are already upper-case, and no
            // other normalization is applied.
            filename = filename.ToUpper();
            if (Files.ContainsKey(filename))
                return Files[filename];
            else
                return null;
        }

        private Dictionary<string, FileInfo> LoadFile()
        {
            var ret = new Dictionary<string, FileInfo>();

            if (File.Exists(FilePath))
            { 
                lock (lockObj)
                {
                    try
                    {
                        var size = Marshal.SizeOf(typeof(FileInfoStruct));
                        var bytes = new byte[size];
                        var bytesRead = 0;
                        unsafe
                        {
                            fixed (byte* ptr = bytes)
                            {
                                while (true)
                                {
                                    // The offset is taken before Read so the loaded entry knows
                                    // where its record starts and can later be overwritten in
                                    // place.
                                    var bytePosition = fileStream.Position;
                                    bytesRead = fileStream.Read(bytes, 0, bytes.Length);
                                    // A short read ends the loop: at end of file Read returns 0,
                                    // and a trailing partial record is ignored.
                                    if (bytesRead != bytes.Length)
                                        break;
                                    // The pinned buffer lets the record be unmarshalled straight
                                    // from the bytes just read.
                                    var struc = (FileInfoStruct) Marshal.PtrToStructure(new IntPtr(ptr), typeof(FileInfoStruct));

                                    // If the same name appears in several records, the later one
                                    // wins in the dictionary.
                                    ret[struc.FileName] = new FileInfo(struc, bytePosition);
                                }
                            }
                        }

                    } catch(Exception ex)
                    {
                        // On an error the records read so far are still returned, so the tracker
                        // carries on with partial data.
                        LSSafeGuardService.WriteLog("FileTracker file loading failed!" + Environment.NewLine + ex.ToString(), EventLogEntryType.FailureAudit);
                    }
                }
            }

            return ret;
        }

        private void SaveInfo(FileInfo inf)
        {
            lock (lockObj)
            {
                unsafe
                {
                    var size = Marshal.SizeOf(typeof(FileInfoStruct));
                    var bytes = new byte[size];
                    fixed (byte* ptr = bytes)
                    {
                        // The record is serialized first, so the buffer is ready before the stream
                        // position is chosen.
                        Marshal.StructureToPtr(inf.GetStruct(), new IntPtr(ptr), false);

                        // A negative position marks an entry that was never written. It is
                        // appended and its new offset is remembered, so the next save overwrites
                        // the same record instead of adding another.
                        if (inf.FilePosition < 0)
                        {
                            fileStream.Position = fileStream.Length;
                            inf.FilePosition = fileStream.Position;
                        }
                        else
                            fileStream.Position = inf.FilePosition;

                        fileStream.Write(bytes, 0, bytes.Length);
                        // Flushing after each record keeps the file current even if the process
                        // ends without Dispose.
                        fileStream.Flush();
                    }
                }
            }
        }
        /// <summary>
        /// Wrapper around one record. FilePosition is the record's byte offset in the tracker file,
        /// or -1 while it has none.
        /// </summary>
        public class FileInfo
        {
            FileInfoStruct struc;
            internal FileInfo()
            {
                struc = new FileInfoStruct();
                FilePosition = -1;
            }

            internal FileInfo(FileInfoStruct struc, long streamPosition)
            {
                this.struc = struc;
                FilePosition = streamPosition;
            }

            public DateTime ChangeTime
            {
                // Stored as a Windows file time (UTC ticks since 1601) and converted from and to
                // local time.
                get { return DateTime.FromFileTime(struc.ChangeFileTime); }
                set { struc.ChangeFileTime = value.ToFileTime(); }
            }

            public string FileName
            {
                get { return struc.FileName; }
                set { struc.FileName = value; }
            }

            public long FilePosition { get; set; }

            /// <summary>
            /// Maps to the struct's Status field. Upload results begin with "Finished" or "Failed",
            /// and InitialCompare checks for the latter.
            /// </summary>
            public string Message
            {
                get { return struc.Status; }
                set { struc.Status = value; }
            }

            /// <summary>
            /// Equality and hash use only FileName, matching the dictionary key.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is FileInfo info && FileName.Equals(info.FileName);
            }
            public override int GetHashCode()
            {
                return FileName.GetHashCode();
            }
            internal FileInfoStruct GetStruct() { return struc; }
        }
        /// <summary>
        /// Marshalled layout of one record: the long time followed by two inline text buffers of
        /// fixed length, so every record has the same size.
        /// </summary>
        internal struct FileInfoStruct
        {
            public long ChangeFileTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string FileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string Status;
        }
    }
}
