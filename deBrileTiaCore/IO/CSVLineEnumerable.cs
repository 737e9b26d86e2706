/*
 * Wraps a reader as a lazy sequence of CSV records, each a list of fields read by
 * CSVUtility.ReadNextCSVLine as enumeration advances.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Enumerates the records that remain in a reader, from its current position on.
    /// </summary>
    public class CSVLineEnumerable : IEnumerable<List<string>>
    {
        private readonly TextReader reader;
        private readonly char separator;

        public CSVLineEnumerable(TextReader reader, char separator)
        {
            this.reader = reader;
            this.separator = separator;
        }

        /// <summary>
        /// The reader is shared, so a second enumeration continues where the first stopped instead
        /// of starting over; it ends when ReadNextCSVLine returns null.
        /// </summary>
        public IEnumerator<List<string>> GetEnumerator()
        {
            List<string> line;
            while ((line = CSVUtility.ReadNextCSVLine(reader, separator)) != null)
            {
                yield return line;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
