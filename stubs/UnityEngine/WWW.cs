// Stand-in for Unity's engine: WWW (real HTTP GET/POST through HttpClient, done at once, to loopback addresses only).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public const string RefusedError = "Connection refused: only loopback addresses are reachable";

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = false })
        {
            Timeout = TimeSpan.FromSeconds(5)
        };

        public readonly string url;
        public string error;
        public byte[] bytes = new byte[0];
        Texture2D textureValue;

        public WWW(string url)
        {
            this.url = url;
            Fetch(new HttpRequestMessage(HttpMethod.Get, Target(url)), url);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Uri target = Target(url);
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, target);
            request.Content = new ByteArrayContent(postData ?? new byte[0]);
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
            Fetch(request, url);
        }

        /// <summary>
        /// The request has already finished inside the constructor, so this is always true; Unity's
        /// WWW downloads asynchronously and reports false until done.
        /// </summary>
        public bool isDone
        {
            get { return true; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                if (textureValue == null)
                {
                    textureValue = new Texture2D(2, 2);
                    textureValue.LoadImage(bytes);
                }
                return textureValue;
            }
        }

        public void Dispose()
        {
        }

        static Uri Target(string url)
        {
            Uri uri;
            if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) return null;
            return uri;
        }

        static bool Loopback(Uri uri)
        {
            string host = uri.DnsSafeHost;
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)) return true;
            IPAddress address;
            return IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address);
        }

        void Fetch(HttpRequestMessage request, string url)
        {
            if (request.RequestUri == null)
            {
                error = "Malformed URL: " + url;
                return;
            }
            // Any host other than localhost or a loopback IP gets RefusedError with no request
            // sent, where Unity's WWW would contact it.
            if (!Loopback(request.RequestUri))
            {
                error = RefusedError;
                return;
            }
            try
            {
                using (HttpResponseMessage response = client.Send(request))
                {
                    MemoryStream body = new MemoryStream();
                    using (Stream s = response.Content.ReadAsStream()) s.CopyTo(body);
                    bytes = body.ToArray();
                    int code = (int)response.StatusCode;
                    if (code >= 400) error = code + " " + response.ReasonPhrase;
                }
            }
            catch (TaskCanceledException)
            {
                error = "Request timeout";
            }
            catch (Exception ex)
            {
                error = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
            }
        }
    }
}
