using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace de.BrileTia.Core.Web
{
    public static class Upload
    {
        /// <summary>
        /// POSTs the fields, then the files, as multipart/form-data and returns the response.
        /// A status outside 2xx throws the WebException.
        /// </summary>
        public static WebResponse UploadMultipartFormData(string url, CookieContainer cookies, NameValueCollection fields, params FileUploadInfo[] files)
        {
            var boundary = "----------" + Guid.NewGuid().ToString("N");
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.CookieContainer = cookies;

            using (var body = request.GetRequestStream())
            {
                if (fields != null)
                {
                    foreach (string key in fields)
                    {
                        Write(body, $"--{boundary}\r\nContent-Disposition: form-data; name=\"{key}\"\r\n\r\n{fields[key]}\r\n");
                    }
                }
                foreach (var file in files ?? new FileUploadInfo[0])
                {
                    Write(body, $"--{boundary}\r\nContent-Disposition: form-data; name=\"{file.FieldName}\"; filename=\"{file.FileName}\"\r\nContent-Type: {file.ContentType}\r\n\r\n");
                    file.Data.Position = 0;
                    file.Data.CopyTo(body);
                    Write(body, "\r\n");
                }
                Write(body, $"--{boundary}--\r\n");
            }
            return request.GetResponse();
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
