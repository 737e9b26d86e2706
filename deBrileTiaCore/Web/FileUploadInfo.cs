using System.IO;

namespace de.BrileTia.Core.Web
{
    /// <summary>
    /// One file part of a multipart form: the whole stream is sent, whatever its position.
    /// </summary>
    public class FileUploadInfo
    {
        public FileUploadInfo(string fieldName, string fileName, Stream data)
        {
            FieldName = fieldName;
            FileName = fileName;
            Data = data;
        }

        public string FieldName { get; private set; }
        public string FileName { get; private set; }
        public Stream Data { get; private set; }
        public string ContentType { get; set; } = "application/octet-stream";
    }
}
