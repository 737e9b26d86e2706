using System;
using System.IO;

namespace de.BrileTia.Core.IO
{
    public static class LSFile
    {
        /// <summary>
        /// Calls back with the full path of every file below root, subfolders included, until the
        /// callback answers false. Folders that can't be read are skipped.
        /// </summary>
        public static bool WithAllFiles(string root, Func<string, bool> callback)
        {
            string[] files, directories;
            try
            {
                files = Directory.GetFiles(root);
                directories = Directory.GetDirectories(root);
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
            catch (IOException)
            {
                return true;
            }
            foreach (var file in files)
            {
                if (!callback(Path.Combine(root, Path.GetFileName(file))))
                    return false;
            }
            foreach (var directory in directories)
            {
                if (!WithAllFiles(Path.Combine(root, Path.GetFileName(directory)), callback))
                    return false;
            }
            return true;
        }
    }
}
