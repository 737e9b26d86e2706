using System;
using System.IO;

namespace de.BrileTia.Core
{
    /// <summary>Values kept for the user by category, below the user's local application data.</summary>
    public static class StorageProvider
    {
        public static string BaseDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrileTia", "Storage");

        /// <summary>Deletes everything stored under the category.</summary>
        public static void RemovePersistent(string category)
        {
            var folder = Path.Combine(BaseDirectory, category ?? "");
            if (!string.IsNullOrEmpty(category) && Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }

    public class LSGenericEventArgs<T> : EventArgs
    {
        public LSGenericEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    /// <summary>A progress display that a worker sets from its own thread.</summary>
    public interface IProgress
    {
        bool IsIndeterminate { get; set; }
        double Value { get; set; }
    }
}
