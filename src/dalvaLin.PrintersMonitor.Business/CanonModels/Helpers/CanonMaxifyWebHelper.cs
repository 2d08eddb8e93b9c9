/*
 * Logs into a Canon Maxify printer's remote web interface over HTTPS and downloads its
 * usage-record page. A first POST sends a SHA-256 hex digest of the stored password to sendpw.cgi,
 * and the session value SBID and the SCID cookie are cut out of that reply. A second POST to
 * ut_get_use_record.cgi carries both values back, and its body is returned unchanged. Both
 * requests use the same certificate check, and any exception is logged and turned into an empty
 * string.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Argument;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using HtmlAgilityPack;
using FensaTra.SDK.Setup;
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Net.Security;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Helpers
{
    /// <summary>
    /// Load Canon's Maxify counter from the printers' web page.
    /// </summary>
    public class CanonMaxifyWebHelper
    {
        /// <summary>
        /// Device that supplies the resolved address and the HTTP credential for both requests; it
        /// is set once by the constructor.
        /// </summary>
        private PrinterDevice _printerDevice;

        public CanonMaxifyWebHelper(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Engine: Canon 7 requested from engine Canon 6");
        }

        public string GetMaxifyCountersXml()
        {
            try
            {
                string url = "https://" + _printerDevice.IpAddressResolved + "/rui/sendpw.cgi";
                HttpWebRequest httpRequest1 = (HttpWebRequest)WebRequest.Create(url);
                httpRequest1.Method = "POST";
                httpRequest1.ContentType = "application/x-www-form-urlencoded";
                httpRequest1.Headers.Add("Cache-Control", "no-cache");

                // The printer receives the lowercase hex SHA-256 of the password rather than the
                // plain text, with IDTYPE fixed at 2.
                string password = GenerateHashSha256(_printerDevice.HttpCredential.Password);
                string data = $"NAMAE={password}&IDTYPE=2";
                byte[] buffer = Encoding.UTF8.GetBytes(data);
                httpRequest1.ContentLength = buffer.Length;

                // Accept only a valid server certificate
                httpRequest1.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateCertificate);

                Stream stm = httpRequest1.GetRequestStream();
                stm.Write(buffer, 0, buffer.Length);
                stm.Close();

                HttpWebResponse httpResponse = (HttpWebResponse)httpRequest1.GetResponse();
                string retorno = string.Empty;
                
                using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream()))
                {
                    retorno = sr.ReadToEnd();
                }

                // The last occurrence of "SBID" in the page is taken, so an earlier mention of the
                // name is skipped.
                int sbidPos = retorno.LastIndexOf("SBID");

                if (sbidPos == -1)
                {
                    throw new SBIDNullException("SBID not found. Can't continue to load maxify counters without it.");
                }

                string html2 = retorno.Substring(sbidPos);
                // The +7 skips the six characters of value= plus the opening quote, and the -1
                // drops the closing quote before '>'; for SBID" value="abc"> the start is 13, the
                // end is 16, and the result is "abc".
                int valuePos = html2.IndexOf("value=") + 7;
                int finalPos = html2.IndexOf(">") - 1;
                string sbid = html2.Substring(valuePos, finalPos - valuePos);

                // Only the first Set-Cookie header is read further down, and it must hold the SCID
                // value.
                string[] set_cookie = httpResponse.Headers.GetValues("Set-Cookie");

                // The status is checked only after the SBID has been parsed, so a page without
                // SBID fails with SBIDNullException first.
                if (httpResponse.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception("Error in PrinterSettings.AddPrinter: " + retorno);
                }

                string url2 = "https://" + _printerDevice.IpAddressResolved + "/rui/ut_get_use_record.cgi";
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url2);
                httpRequest.Method = "POST";
                httpRequest.ContentType = "application/x-www-form-urlencoded";
                httpRequest.Headers.Add("Cache-Control", "no-cache");
                httpRequest.CookieContainer = new CookieContainer();

                // For a header such as SCID=xyz; path=/rui, the text after the first '=' up to the
                // ';' gives "xyz". The header must contain a ';', or Substring throws and the
                // catch block returns an empty string.
                Cookie cookie1 = new Cookie("SCID", set_cookie[0].Split('=')[1].Substring(0, set_cookie[0].Split('=')[1].IndexOf(";")), "/rui", _printerDevice.IpAddressResolved);
                httpRequest.CookieContainer.Add(cookie1);
                cookie1 = new Cookie("transit_param", "", "/rui", _printerDevice.IpAddressResolved);
                httpRequest.CookieContainer.Add(cookie1);

                // The second request's body holds only the SBID taken from the login reply.
                data = $"SBID={sbid}";
                buffer = Encoding.UTF8.GetBytes(data);
                httpRequest.ContentLength = buffer.Length;

                // Accept only a valid server certificate
                httpRequest.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateCertificate);

                stm = httpRequest.GetRequestStream();
                stm.Write(buffer, 0, buffer.Length);
                stm.Close();

                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream()))
                {
                    retorno = sr.ReadToEnd();
                }

                AgentSDK.Log.Trace($"Html content downloaded from {url}:");
                AgentSDK.Log.Trace(retorno);

                // The raw usage-record HTML is returned, and the caller must parse the counters
                // itself.
                return retorno;
            }
            catch (Exception ex)
            {
                // The wrapper exception is built only to supply a message and an error code for
                // the log and is never thrown. Callers see failure only as an empty string.
                var newEx = new LoadCountersException("Failure on Canon's web Maxify counter loader", ex);
                AgentSDK.Log.Error($"{newEx.Message}. Error code: {newEx.ErrorCode}");
                AgentSDK.Log.Debug($"Exception: {ex}");
                return string.Empty;
            }
        }

        /// <summary>
        /// A certificate is accepted only when the TLS layer reports no policy errors, so
        /// self-signed printer certificates make both requests fail.
        /// </summary>
        private static bool ValidateCertificate(object sender, X509Certificate? certificate, X509Chain? chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        #region Private Methods
        /// <summary>
        /// Each of the 32 hash bytes becomes two lowercase hex digits, giving 64 characters; for
        /// example, byte 0x0A is written as "0a".
        /// </summary>
        private static String GenerateHashSha256(String text)
        {
            Byte[] bytes = Encoding.UTF8.GetBytes(text);
            System.Security.Cryptography.SHA256Managed hashstring = new System.Security.Cryptography.SHA256Managed();
            Byte[] hash = hashstring.ComputeHash(bytes);
            String hashString = String.Empty;

            foreach (Byte x in hash)
            {
                hashString += String.Format("{0:x2}", x);
            }

            return hashString;
        }
        #endregion
    }
}
