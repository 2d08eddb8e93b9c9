using System;
using System.Net;
using System.Net.Http;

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

            using HttpResponseMessage response = client.Send(request);
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }
    }
}
