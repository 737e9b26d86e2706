/*
 * Adds HTTP Basic credentials for a user to a WebClient or an HttpWebRequest. SendRequest lets
 * callers share one lazily created WebClient. Under a single lock, it creates the client on first
 * use, sets the given user's credentials, then runs the callback, so requests through it never
 * overlap.
 */
namespace de.BrileTia.PIM.Data
{
    using de.BrileTia.Core;
    using de.BrileTia.Data;
    using de.BrileTia.Data.SQL.Builder;
    using de.BrileTia.PIM.Objects;
    using System;
    using System.Net;
    using System.Text;

    public static class WebRequestHandler
    {
        static readonly object lockObj = new object();

        private static WebClient client;

        public static WebClient AddUserInfo(this WebClient client, User user)
        {
            AddUserInfo(client.Headers, user);
            return client;
        }

        public static HttpWebRequest AddUserInfo(this HttpWebRequest request, User user)
        {
            AddUserInfo(request.Headers, user);
            return request;
        }

        public static T SendRequest<T>(User user, Func<WebClient, T> callback)
        {
            lock (lockObj)
            {
                if (client == null)
                {
                    client = new WebClient();
                }
                // The Authorization header is overwritten on each call, so the previous caller's
                // credentials do not carry over.
                client.AddUserInfo(user);
                return callback(client);
            }
        }

        public static void SendRequest(User user, Action<WebClient> callback)
        {
            // Wraps the action as a function returning null, so both overloads share the same lock
            // and client.
            SendRequest<object>(user, wc => { callback(wc); return null; });
        }

        static void AddUserInfo(WebHeaderCollection headers, User user)
        {
            // The header is "Basic " plus the Base64 of the UTF-8 bytes of "username:password".
            headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user.Username + ":" + user.Passwort));
        }
    }
}
