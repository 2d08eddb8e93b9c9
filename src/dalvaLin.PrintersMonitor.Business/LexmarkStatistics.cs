/*
 * Picks the Lexmark model class for a printer and gives the models two shared helpers: one reads
 * one counter out of a statistics page, the other signs in to the printer's web server and fetches
 * that page. GetLexmarkInstance must be the entry point, because the switch depends on the model
 * name that LoadModelName sets first. DoAuth uses one cookie container for the login post and the
 * page read, so the page request carries whatever the login set. Both helpers work on the
 * printerDevice field that the chosen model's constructor receives.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Base of the Lexmark models. Counters and supplies are read with the printer MIB reading of
    /// Statistic, which the models extend (most of them by parsing the device statistics page).
    /// </summary>
    public abstract class LexmarkStatistics : Statistic
    {
        /// <summary>
        /// The timeout applies to each request on its own, so DoAuth, which makes two requests, can
        /// wait up to about 30 seconds before failing.
        /// </summary>
        private const int HttpTimeoutSeconds = 15;

        /// <summary>
        /// Chooses the model class from the model name that LoadModelName leaves in
        /// printerDevice.Model, for example "Lexmark MS610dn" gives "ms610dn". Models without a
        /// class of their own are read by LexmarkDefaultModel.
        /// </summary>
        internal static LexmarkStatistics GetLexmarkInstance(PrinterDevice printerDevice)
        {
            // The device is passed by ref, so afterwards the local may point at a different
            // PrinterDevice object. The switch and the chosen constructor both use whatever
            // LoadModelName leaves. Model must not be null after this call, since ToLower is
            // called on it.
            LoadModelName(ref printerDevice);
            LexmarkStatistics result = null;

            // Matching is on the whole lower-cased name, so "MS610dn" matches "ms610dn". A name
            // with anything extra, such as "ms610dn series", falls to the default case.
            switch (printerDevice.Model.ToLower())
            {
                // The class name is used exactly as declared.
                case "c925":
                    result = new LexmarC925(printerDevice);
                    break;
                // Some models share a class: "2580" and "forms printer 2580" here, and likewise
                // pro800/pro900 and x340/x500 below.
                case "2580":
                case "forms printer 2580":
                    result = new Lexmark2580(printerDevice);
                    break;
                case "c2132":
                    result = new LexmarkC2132(printerDevice);
                    break;
                case "c4150":
                    result = new LexmarkC4150(printerDevice);
                    break;
                case "c543":
                    result = new LexmarkC543(printerDevice);
                    break;
                case "c544":
                    result = new LexmarkC544(printerDevice);
                    break;
                case "c6160":
                    result = new LexmarkC6160(printerDevice);
                    break;
                case "c734":
                    result = new LexmarkC734(printerDevice);
                    break;
                case "c736":
                    result = new LexmarkC736(printerDevice);
                    break;
                case "c950":
                    result = new LexmarkC950(printerDevice);
                    break;
                case "cs410dn":
                    result = new LexmarkCS410dn(printerDevice);
                    break;
                case "cs521dn":
                    result = new LexmarkCS521dn(printerDevice);
                    break;
                case "cs622de":
                    result = new LexmarkCS622de(printerDevice);
                    break;
                case "cs720":
                    result = new LexmarkCS720(printerDevice);
                    break;
                case "cs725":
                    result = new LexmarkCS725(printerDevice);
                    break;
                case "cs921de":
                    result = new LexmarkCS921de(printerDevice);
                    break;
                case "cs923de":
                    result = new LexmarkCS923de(printerDevice);
                    break;
                case "cs943de":
                    result = new LexmarkCS943de(printerDevice);
                    break;
                case "cx421adn":
                    result = new LexmarkCX421adn(printerDevice);
                    break;
                case "cx522ade":
                    result = new LexmarkCX522ade(printerDevice);
                    break;
                case "cx532adwe":
                    result = new LexmarkCX532adwe(printerDevice);
                    break;
                case "cx625adhe":
                    result = new LexmarkCX625adhe(printerDevice);
                    break;
                // "cx625adhe" above and "cx625adn" are different cases with different classes, so
                // the exact suffix decides which reader is used.
                case "cx625adn":
                    result = new LexmarkCX625adn(printerDevice);
                    break;
                case "cx725":
                    result = new LexmarkCX725(printerDevice);
                    break;
                case "cx735adse":
                    result = new LexmarkCX735adse(printerDevice);
                    break;
                case "cx820":
                    result = new LexmarkCX820(printerDevice);
                    break;
                case "cx825":
                    result = new LexmarkCX825(printerDevice);
                    break;
                case "cx860":
                    result = new LexmarkCX860(printerDevice);
                    break;
                case "cx921de":
                    result = new LexmarkCX921de(printerDevice);
                    break;
                case "cx923de":
                    result = new LexmarkCX923de(printerDevice);
                    break;
                case "cx930dse":
                    result = new LexmarkCX930dse(printerDevice);
                    break;
                case "cx942adse":
                    result = new LexmarkCX942adse(printerDevice);
                    break;
                case "cx944adtse":
                    result = new LexmarkCX944adtse(printerDevice);
                    break;
                case "e250dn":
                    result = new LexmarkE250DN(printerDevice);
                    break;
                case "e352dn":
                    result = new LexmarkE352dn(printerDevice);
                    break;
                case "e360dn":
                    result = new LexmarkE360dn(printerDevice);
                    break;
                case "e460dn":
                    result = new LexmarkE460dn(printerDevice);
                    break;
                case "m1145":
                    result = new LexmarkM1145(printerDevice);
                    break;
                case "m5155":
                    result = new LexmarkM5155(printerDevice);
                    break;
                case "m521dn":
                    result = new LexmarkM521dn(printerDevice);
                    break;
                case "m5255":
                    result = new LexmarkM5255(printerDevice);
                    break;
                case "m5270":
                    result = new LexmarkM5270(printerDevice);
                    break;
                case "mb2442adwe":
                    result = new LexmarkMB2442adwe(printerDevice);
                    break;
                case "ms415dn":
                    result = new LexmarkMS415dn(printerDevice);
                    break;
                case "ms531dw":
                    result = new LexmarkMS531dw(printerDevice);
                    break;
                case "ms610dn":
                    result = new LexmarkMS610dn(printerDevice);
                    break;
                case "ms621dn":
                    result = new LexmarkMS621dn(printerDevice);
                    break;
                case "ms622de":
                    result = new LexmarkMS622de(printerDevice);
                    break;
                case "ms812":
                    result = new LexmarkMS812(printerDevice);
                    break;
                case "ms823dn":
                    result = new LexmarkMS823dn(printerDevice);
                    break;
                case "ms826de":
                    result = new LexmarkMS826de(printerDevice);
                    break;
                case "mx421ade":
                    result = new LexmarkMX421ade(printerDevice);
                    break;
                case "mx432adwe":
                    result = new LexmarkMX432adwe(printerDevice);
                    break;
                case "mx511de":
                    result = new LexmarkMX511de(printerDevice);
                    break;
                case "mx522adhe":
                    result = new LexmarkMX522adhe(printerDevice);
                    break;
                case "mx611dhe":
                    result = new LexmarkMX611dhe(printerDevice);
                    break;
                case "mx622adhe":
                    result = new LexmarkMX622adhe(printerDevice);
                    break;
                case "mx632adwe":
                    result = new LexmarkMX632adwe(printerDevice);
                    break;
                case "mx711":
                    result = new LexmarkMX711(printerDevice);
                    break;
                case "mx722adhe":
                    result = new LexmarkMX722adhe(printerDevice);
                    break;
                case "mx910de":
                    result = new LexmarkMX910de(printerDevice);
                    break;
                case "mx931dse":
                    result = new LexmarkMX931dse(printerDevice);
                    break;
                case "pro5500":
                    result = new LexmarkPro5500(printerDevice);
                    break;
                // Both model names are handled by one class, so anything that differs between the
                // two printers must be handled inside that class.
                case "pro800":
                case "pro900":
                    result = new LexmarkPro800Pro900(printerDevice);
                    break;
                case "t464":
                    result = new LexmarkT464(printerDevice);
                    break;
                case "t630":
                    result = new LexmarkT630(printerDevice);
                    break;
                case "t640":
                    result = new LexmarkT640(printerDevice);
                    break;
                case "t644":
                    result = new LexmarkT644(printerDevice);
                    break;
                case "t654":
                    result = new LexmarkT654(printerDevice);
                    break;
                case "t656":
                    result = new LexmarkT656(printerDevice);
                    break;
                case "w850":
                    result = new LexmarkW850(printerDevice);
                    break;
                case "x264dn":
                    result = new LexmarkX264dn(printerDevice);
                    break;
                case "x342":
                    result = new LexmarkX342(printerDevice);
                    break;
                case "x364dn":
                    result = new LexmarkX364dn(printerDevice);
                    break;
                case "x422":
                    result = new LexmarkX422(printerDevice);
                    break;
                case "x463de":
                    result = new LexmarkX463DE(printerDevice);
                    break;
                case "x464de":
                    result = new LexmarkX464de(printerDevice);
                    break;
                // An "x340" is read by the X500 class, not by a class of its own.
                case "x340":
                case "x500":
                    result = new LexmarkX500(printerDevice);
                    break;
                case "x543":
                    result = new LexmarkX543(printerDevice);
                    break;
                case "x560n":
                    result = new LexmarkX560n(printerDevice);
                    break;
                case "x642e":
                    result = new LexmarkX642e(printerDevice);
                    break;
                case "x644e":
                    result = new LexmarkX644e(printerDevice);
                    break;
                // "x850" and "x850e" go to separate classes. Because matching is exact, "x850e"
                // never reaches the "x850" case.
                case "x850":
                    result = new LexmarkX850(printerDevice);
                    break;
                case "x850e":
                    result = new LexmarkX850e(printerDevice);
                    break;
                case "x945e":
                    result = new LexmarkX945e(printerDevice);
                    break;
                case "x950":
                    result = new LexmarkX950(printerDevice);
                    break;
                case "xc4140":
                    result = new LexmarkXC4140(printerDevice);
                    break;
                case "xc6152":
                    result = new LexmarkXC6152(printerDevice);
                    break;
                case "xc8160":
                    result = new LexmarkXC8160(printerDevice);
                    break;
                case "xc9235":
                    result = new LexmarkXC9235(printerDevice);
                    break;
                case "xm1145":
                    result = new LexmarkXM1145(printerDevice);
                    break;
                case "xm1246":
                    result = new LexmarkXM1246(printerDevice);
                    break;
                case "xm3150":
                    result = new LexmarkXM3150(printerDevice);
                    break;
                case "xm3350":
                    result = new LexmarkXM3350(printerDevice);
                    break;
                case "xm7355":
                    result = new LexmarkXM7355(printerDevice);
                    break;
                case "xm9145":
                    result = new LexmarkXM9145(printerDevice);
                    break;
                case "xm9165":
                    result = new LexmarkXM9165(printerDevice);
                    break;
                // Every case, this one included, assigns a new instance, so GetLexmarkInstance
                // never returns null. An empty or unknown model name gets the default reader.
                default:
                    result = new LexmarkDefaultModel(printerDevice);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reads one counter of a statistics page into countersList for this printer; see
        /// LexmarkDefaultModel.GetCounterInHtmlWhere.
        /// </summary>
        protected void GetCounterInHtmlWhere(string html, string subtitle, string counter, CounterType type, bool isColor, bool isMono, List<Counter> countersList)
        {
            // Passes this instance's printerDevice, so the model does not have to supply it. The
            // result goes into the given list rather than being added to the device here.
            LexmarkDefaultModel.GetCounterInHtmlWhere(html, subtitle, counter, type, isColor, isMono, countersList, printerDevice);
        }

        /// <summary>
        /// Signs in to the printer's web server with the device's HTTP password (the
        /// "password only" login) and returns the device statistics page read in that session.
        /// A failed sign-in or read throws.
        /// </summary>
        protected string DoAuth(string ip)
        {
            // With no stored credential, the login posts an empty password and no HTTP
            // authentication is set up.
            HttpCredential credential = printerDevice.HttpCredential ?? new HttpCredential();
            // This one container is shared by the login post and the statistics GET. That is what
            // lets the page request carry the session cookies the login response set.
            CookieContainer cookies = new CookieContainer();

            using HttpClientHandler handler = new HttpClientHandler
            {
                CookieContainer = cookies,
                UseCookies = true,
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true
            };
            // HTTP authentication is set up only when a user name is stored. A password alone is
            // sent only in the login form.
            if (!string.IsNullOrEmpty(credential.UserName))
            {
                handler.Credentials = new NetworkCredential(credential.UserName, credential.Password ?? string.Empty);
            }

            using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(HttpTimeoutSeconds) };

            // The fields are form-url-encoded, so a password holding "&" or "=" is escaped rather
            // than splitting the body. The login and the page read both use plain http on the ip
            // given, which may include a port.
            FormUrlEncodedContent body = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "login_type", "password_only" },
                { "goto", "/cgi-bin/dynamic/reports_and_information.html" },
                { "accid", "13" },
                { "password", credential.Password ?? string.Empty }
            });

            // The login response body is not read. The response is disposed right after its status
            // is checked.
            using (HttpResponseMessage login = client.PostAsync($"http://{ip}/cgi-bin/posttest/printer/login.html", body).GetAwaiter().GetResult())
            {
                // A non-success login status throws HttpRequestException here, before the
                // statistics page is requested.
                login.EnsureSuccessStatusCode();
            }

            using HttpResponseMessage page = client.GetAsync($"http://{ip}/cgi-bin/dynamic/printer/config/reports/devicestatistics.html").GetAwaiter().GetResult();
            // The page's status is checked the same way, so the caller gets either the page text
            // or an exception, never an error page. GetAwaiter().GetResult() blocks the calling
            // thread and rethrows the original exception, not an AggregateException.
            page.EnsureSuccessStatusCode();
            // The page is returned as raw HTML; reading counters out of it is left to
            // GetCounterInHtmlWhere and the models.
            return page.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }
    }
}
