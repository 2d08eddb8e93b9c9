using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers
{
    /// <summary>
    /// Reads one page of the printer's embedded web server. The address is fixed at construction;
    /// cookies (for example Lexmark's "lexlang" language cookie) and a user name and password for
    /// the printer's HTTP authentication are sent with the request when given.
    /// </summary>
    public class HttpInspector
    {
        private const int TimeoutSeconds = 15;

        private readonly string _url;
        private readonly string _userName;
        private readonly string _password;

        public Cookie[] Cookies { get; set; }

        /// <summary>
        /// POST with an empty body instead of GET; some pages only answer a form post.
        /// </summary>
        internal bool ForcePost { get; set; }

        /// <summary>
        /// Set through HtmlHelper.SetAllowUnsafeHeaderParsing: a GET whose reply the HTTP client
        /// rejects (old printers send malformed headers) is read again over a plain connection,
        /// taking the body after the first blank line without checking the headers.
        /// </summary>
        internal static bool AllowUnsafeHeaderParsing { get; set; }

        public HttpInspector(string url)
        {
            _url = url;
        }

        public HttpInspector(string url, Cookie[] cookies)
            : this(url)
        {
            Cookies = cookies;
        }

        public HttpInspector(string url, string userName, string password)
            : this(url)
        {
            _userName = userName;
            _password = password;
        }

        /// <summary>
        /// Returns the page text. A transport failure or an HTTP error status throws, so callers
        /// can fall back to their SNMP readers.
        /// </summary>
        public string RequestHTML()
        {
            Uri uri = new Uri(_url);
            CookieContainer container = new CookieContainer();
            if (Cookies != null)
            {
                foreach (Cookie cookie in Cookies)
                {
                    container.Add(uri, new Cookie(cookie.Name, cookie.Value));
                }
            }

            using HttpClientHandler handler = new HttpClientHandler
            {
                CookieContainer = container,
                UseCookies = true,
                AllowAutoRedirect = true,
                // Printers serve self-signed certificates.
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true
            };

            if (!string.IsNullOrEmpty(_userName) || !string.IsNullOrEmpty(_password))
            {
                handler.Credentials = new NetworkCredential(_userName ?? string.Empty, _password ?? string.Empty);
                handler.PreAuthenticate = true;
            }

            using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(TimeoutSeconds) };
            using HttpRequestMessage request = new HttpRequestMessage(ForcePost ? HttpMethod.Post : HttpMethod.Get, uri);
            if (ForcePost)
            {
                request.Content = new StringContent(string.Empty);
            }

            HttpResponseMessage response;
            try
            {
                response = client.Send(request);
            }
            catch (HttpRequestException) when (AllowUnsafeHeaderParsing && !ForcePost)
            {
                return RequestWithoutHeaderChecks(uri);
            }

            using (response)
            {
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
        }

        private string RequestWithoutHeaderChecks(Uri uri)
        {
            StringBuilder request = new StringBuilder();
            request.Append("GET " + uri.PathAndQuery + " HTTP/1.0\r\n");
            request.Append("Host: " + uri.Authority + "\r\n");
            if (Cookies != null && Cookies.Length > 0)
            {
                request.Append("Cookie: " + string.Join("; ", Cookies.Select(c => c.Name + "=" + c.Value)) + "\r\n");
            }
            request.Append("Connection: close\r\n\r\n");

            using TcpClient tcp = new TcpClient();
            tcp.ReceiveTimeout = TimeoutSeconds * 1000;
            tcp.SendTimeout = TimeoutSeconds * 1000;
            tcp.Connect(uri.Host, uri.Port);
            using NetworkStream stream = tcp.GetStream();
            byte[] bytes = Encoding.ASCII.GetBytes(request.ToString());
            stream.Write(bytes, 0, bytes.Length);

            using MemoryStream reply = new MemoryStream();
            stream.CopyTo(reply);
            string text = Encoding.UTF8.GetString(reply.ToArray());

            string statusLine = text.Split('\n')[0];
            if (!statusLine.Contains(" 200"))
            {
                throw new HttpRequestException("Unexpected reply from " + uri + ": " + statusLine.Trim());
            }

            int body = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (body > -1)
            {
                return text.Substring(body + 4);
            }
            body = text.IndexOf("\n\n", StringComparison.Ordinal);
            return body > -1 ? text.Substring(body + 2) : string.Empty;
        }
    }
}
