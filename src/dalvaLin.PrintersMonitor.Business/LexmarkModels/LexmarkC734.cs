/*
 * Collects page counters for this model by fetching its device-statistics web page and scraping
 * Portuguese labels out of the HTML. LoadCountersList first tries DoAuth, which posts the stored
 * password to the login form over a raw TCP socket via SendPacket, takes the session_id and
 * session_key cookies from the reply and requests the statistics page with them. If that path
 * throws, an HttpInspector request with the stored HTTP credential is used instead. The resulting
 * text goes to GetCountersListHtmlParserInPortuguese, whose list replaces
 * printerDevice.CountersList.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkC734 : LexmarkStatistics
    {
        /// <summary>
        /// Starts as the login URL and is overwritten with the direct statistics URL only when the
        /// socket login fails; DoAuth builds its own requests and does not read this field.
        /// </summary>
        private string _urlDeviceStatistics;

        public LexmarkC734(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            _urlDeviceStatistics =
                $"http://{printerDevice.IpAddressResolved}/cgi-bin/dynamic/printer/login.html?login_type=password_only&accid=13&goto=%2Fcgi%2Dbin%2Fdynamic%2Freports_and_information.html";

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            string html = string.Empty;
            try
            {
                // DoAuth returns the raw HTTP reply with headers included; any exception from it,
                // including a SocketErrorException, sends control to the fallback below.
                html = DoAuth(this.printerDevice.IpAddressResolved);
            }
            catch
            {
                // Fallback: request the statistics page directly with the device's HTTP
                // credential; a failure here propagates to the caller and the counters list is
                // left unchanged.
                _urlDeviceStatistics =
                    $"http://{this.printerDevice.IpAddressResolved}/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";
                AgentSDK.Log.Debug(
                    $"{this.printerDevice.Model} ({this.printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlDeviceStatistics}");
                Events.HtmlHelpers.HttpInspector httpInspector = new(_urlDeviceStatistics, this.printerDevice.HttpCredential.UserName,
                    this.printerDevice.HttpCredential.Password);
                try
                {
                    html = httpInspector.RequestHTML();
                }
                catch
                {
                    throw;
                }
            }

            // The whole counters list is replaced; when the parser falls back to the base loader,
            // this assigns back the list that loader stored.
            this.printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);
        }

        #region parser

        /// <summary>
        /// Cuts the section from the first "ontagem lados de" label to the next &lt;/TABLE&gt;,
        /// then locates each row group by its label and the following Total cell. Only the print
        /// group is required: if it cannot be parsed, the base loader runs and its list is
        /// returned. The fax, copy, side-count, duplex and scan blocks each sit in their own try,
        /// so a missing row only drops that counter.
        /// </summary>
        private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
        {
            List<Counter> list = new List<Counter>();
            int startIndex = 0;
            int num = 0;
            string str1 = string.Empty;
            try
            {
                // A missing label yields -1, which makes the next IndexOf or Substring throw and
                // sends control to the catch.
                startIndex = html.IndexOf("ontagem lados de");
                num = html.IndexOf("</TABLE>", startIndex);
                str1 = html.Substring(startIndex, num - startIndex);
                startIndex = str1.IndexOf("<b>Imprimir</b></p></td><td><p>");
                // Adding 60 widens the slice past the Total label so the total value and its
                // closing cell fall inside str2; if the section ends sooner, Substring throws.
                num = str1.IndexOf("Total</p></td><td><p>", startIndex) + 60;
                string str2 = str1.Substring(startIndex, num - startIndex);
                // Skips from the start of "Monocrom" by the label-and-cell length to reach the
                // number; spaces and any leftover '>' are stripped so text such as "12 345"
                // converts to 12345.
                int startIndex1 = str2.IndexOf("Monocrom") + "Monocromatica</p></td><td><p>".Length;
                int num2 = str2.IndexOf("</p></td>", startIndex1);
                string str3 = str2.Substring(startIndex1, num2 - startIndex1).Replace(" ", "").Replace(">", "");
                int startIndex2 = str2.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                int num3 = str2.IndexOf("</p></td>", startIndex2);
                string str4 = str2.Substring(startIndex2, num3 - startIndex2).Replace(" ", "");
                Counter counter = new Counter(CounterType.Total);
                counter.Mono = Convert.ToInt32(str3);
                counter.Total = Convert.ToInt32(str4);
                // Color is derived only when a mono value was read, e.g. Total 5000 and Mono 3800
                // give Color 1200; the Total counter is kept only if its total is positive.
                if (counter.Mono > 0)
                    counter.Color = counter.Total - counter.Mono;
                if (counter.Total > 0)
                    list.Add(counter);
                counter = new Counter(CounterType.PagesLifeTime);
                // The lifetime page count comes from SNMP and is added whatever value it returns.
                counter.Total = SnmpHelper.GetResponseInt32(LexmarkStatistics.OidGeneral, this.printerDevice);
                list.Add(counter);
            }
            catch
            {
                // Any failure above, including the SNMP read, discards the partial list: the base
                // loader fills printerDevice.CountersList and that list is returned instead.
                base.LoadCountersList();
                return this.printerDevice.CountersList;
            }

            try
            {
                // The fax block uses the same slicing as the print block but yields a Send counter
                // with total and mono only; a parse failure skips it without a trace.
                startIndex = str1.IndexOf("<b>Fax</b></p></td><td><p>");
                num = str1.IndexOf("Total</p></td><td><p>", startIndex) + 60;
                string str5 = str1.Substring(startIndex, num - startIndex);
                int startIndex3 = str5.IndexOf("Monocrom") + "Monocromtica</p></td><td><p>".Length;
                int num4 = str5.IndexOf("</p></td>", startIndex3);
                string str6 = str5.Substring(startIndex3, num4 - startIndex3).Replace(" ", "").Replace(">", "");
                int startIndex4 = str5.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                int num5 = str5.IndexOf("</p></td>", startIndex4);
                string str7 = str5.Substring(startIndex4, num5 - startIndex4).Replace(" ", "");
                Counter counter = new Counter();
                counter.Type = CounterType.Send;
                counter.Total = Convert.ToInt32(str7);
                counter.Mono = Convert.ToInt32(str6);
                if (counter.Total > 0)
                    list.Add(counter);
            }
            catch
            {
            }

            try
            {
                // The copy block is parsed like the print block and stored as a Copier counter,
                // with color again derived as total minus mono.
                startIndex = str1.IndexOf("pia</b></p></td><td><p>");
                num = str1.IndexOf("Total</p></td><td><p>", startIndex) + 60;
                string str8 = str1.Substring(startIndex, num - startIndex);
                int startIndex5 = str8.IndexOf("Monocrom") + "Monocrom?tica</p></td><td><p>".Length + 1;
                int num6 = str8.IndexOf("</p></td>", startIndex5);
                string str9 = str8.Substring(startIndex5, num6 - startIndex5).Replace(" ", "").Replace(">", "");
                int startIndex6 = str8.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                int num7 = str8.IndexOf("</p></td>", startIndex6);
                string str10 = str8.Substring(startIndex6, num7 - startIndex6).Replace(" ", "");
                Counter counter = new Counter(CounterType.Copier);
                counter.Total = Convert.ToInt32(str10);
                counter.Mono = Convert.ToInt32(str9);
                if (counter.Mono > 0)
                    counter.Color = counter.Total - counter.Mono;
                if (counter.Total > 0)
                    list.Add(counter);
            }
            catch
            {
            }

            // Raw slices for the mono and color side rows, each running from its label up to the
            // next "Total"; a row that cannot be found leaves its string empty, and it is passed
            // on that way.
            string str11 = "";
            string str12 = "";
            try
            {
                try
                {
                    startIndex = str1.IndexOf("ticos impressos</b></p></td><td><p>");
                    num = str1.IndexOf("Total", startIndex);
                    str11 = str1.Substring(startIndex, num - startIndex);
                }
                catch
                {
                }

                try
                {
                    startIndex = str1.IndexOf("Lados coloridos impressos</b></p></td><td><p>");
                    num = str1.IndexOf("Total", startIndex);
                    str12 = str1.Substring(startIndex, num - startIndex);
                }
                catch
                {
                }
            }
            catch
            {
                return list;
            }

            // Counters that CountersWebParser builds from the two slices are appended as returned.
            list.AddRange(
                new LexmarkWebParser.CountersWebParser()
                    .ParseCounters(str11, str12));


            // total de paginas para contabilizar folhas
            try
            {
                // Duplex estimate: reads the used-sheets value after "contagem folhas de m" and
                // "ginas usadas", then the selected-sides value; indexes found in a lowercased
                // copy are applied to the original html.
                startIndex = html.ToLower().IndexOf("contagem folhas de m");
                startIndex = html.ToLower().IndexOf("ginas usadas", startIndex);
                // Adding 16, the length of "</p></td><td><p>", moves the start to the first
                // character of the value cell.
                startIndex = html.ToLower().IndexOf("</p></td><td><p>", startIndex) + 16;
                num = html.ToLower().IndexOf("</p></td>", startIndex);
                int int32_1 = Convert.ToInt32(html.Substring(startIndex, num - startIndex).Replace(" ", ""));
                startIndex = html.ToLower().IndexOf("lados selecionados");
                startIndex = html.ToLower().IndexOf("</p></td><td><p>", startIndex) + 16;
                num = html.ToLower().IndexOf("</p></td>", startIndex);
                int int32_2 = Convert.ToInt32(html.Substring(startIndex, num - startIndex).Replace(" ", ""));
                Counter counter = new Counter(CounterType.Duplex);
                // Sides beyond one per sheet are counted as duplexed, e.g. 1500 sides on 1200
                // sheets gives (1500 - 1200) * 2 = 600; if sides do not exceed sheets, the counter
                // is still added with 0.
                if (int32_2 > int32_1)
                    counter.Total = (int32_2 - int32_1) * 2;
                else
                    counter.Total = 0;
                list.Add(counter);
            }
            catch
            {
            }

            // Uso de digitalizações
            string where = "uso de digitaliza";
            // Scan usage rows under the "uso de digitaliza" heading are looked up by label through
            // GetCounterInHtmlWhere with the shared list; three different labels share the
            // ScanToFolder type.
            GetCounterInHtmlWhere(html, where, "pia", CounterType.ScanToEmail, false, false, list);
            GetCounterInHtmlWhere(html, where, "fax", CounterType.ScanFax, false, false, list);
            GetCounterInHtmlWhere(html, where, "rede", CounterType.ScanToFolder, false, false, list);
            GetCounterInHtmlWhere(html, where, "usb direta", CounterType.ScanToFolder, false, false, list);
            GetCounterInHtmlWhere(html, where, "local", CounterType.ScanToFolder, false, false, list);
            return list;
        }

        /// <summary>
        /// Reads the selected option inside the first "&lt;SELECT NAME=" element and maps the
        /// language name found in its text to a Language value, returning Unknown when none
        /// matches. The name must appear after position 0, which holds because the slice begins
        /// with the option tag; a missing select element makes the next IndexOf throw.
        /// </summary>
        private Language GetLanguageHtmlParser(string html)
        {
            int startIndex = html.IndexOf("<SELECT NAME=");
            int num = html.IndexOf("</SELECT>", startIndex);
            string str1 = html.Substring(startIndex, num - startIndex);
            int startIndex1 = str1.IndexOf("<OPTION SELECTED VALUE=");
            int num1 = str1.IndexOf("</OPTION>", startIndex1);
            string str2 = str1.Substring(startIndex1, num1 - startIndex1);
            if (str2.ToLower().IndexOf("english") > 0)
                return Language.EN_EN;
            if (str2.ToLower().IndexOf("español") > 0)
                return Language.ES_ES;
            return str2.ToLower().IndexOf("português") > 0 ? Language.PT_BR : Language.Unknown;
        }

        #endregion

        #region http authentication

        /// <summary>
        /// Logs in with a hand-built HTTP/1.1 POST carrying the password form-encoded, then replays
        /// the returned session cookies in a GET for the statistics page. Both requests go to port
        /// 80 through SendPacket, and the second reply is returned unparsed, headers and all.
        /// </summary>
        private string DoAuth(string ip)
        {
            #region login

            string str = "";
            // EscapeDataString percent-encodes the password so characters such as & or = cannot
            // split the form body; a null password is sent as empty.
            string body = "login_type=password_only&goto=%2Fcgi-bin%2Fdynamic%2Freports_and_information.html" +
                          "&accid=13&password=" + Uri.EscapeDataString(this.printerDevice.HttpCredential.Password ?? string.Empty);
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("POST /cgi-bin/posttest/printer/login.html HTTP/1.1\r\n");
            stringBuilder.Append(
                "Accept: image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-shockwave-flash, */*\r\n");
            stringBuilder.Append("Referer: http://" + ip +
                                 "/cgi-bin/dynamic/printer/login.html?login_type=password_only&accid=13&goto=%2Fcgi%2Dbin%2Fdynamic%2Freports_and_information.html\r\n");
            stringBuilder.Append("Accept-Language: pt-BR\r\n");
            stringBuilder.Append("Content-Type: application/x-www-form-urlencoded\r\n");
            stringBuilder.Append(
                "User-Agent: Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; GTB6; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; OfficeLiveConnector.1.4; OfficeLivePatch.1.3; InfoPath.2; FDM; MS-RTC LM 8; MS-RTC EA 2) chromeframe/5.0.342.0\r\n");
            stringBuilder.Append("Accept-Encoding: gzip, deflate\r\n");
            stringBuilder.Append("Host: " + ip + "\r\n");
            // Content-Length counts the body's UTF-8 bytes, the same encoding used to produce the
            // request bytes, so a non-ASCII password still gets a matching length.
            stringBuilder.Append("Content-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\n");
            stringBuilder.Append("Connection: Keep-Alive\r\n");
            stringBuilder.Append("Cache-Control: no-cache\r\n");
            // The blank line ends the headers, and the form body must follow it directly.
            stringBuilder.Append("\r\n");

            stringBuilder.Append(body);
            str = stringBuilder.ToString();
            byte[] bytes1 = new byte[str.Length];
            var bytes2 = Encoding.UTF8.GetBytes(str);
            string packetString = this.SendPacket(bytes2, ip, 80);
            // Each cookie value is taken as the text from just after its name up to the next ';'
            // in the login reply.
            int startIndex1 = packetString.IndexOf("session_id=") + "session_id=".Length;
            int num1 = packetString.IndexOf(";", startIndex1);
            string str1 = packetString.Substring(startIndex1, num1 - startIndex1);
            int startIndex2 = packetString.IndexOf("session_key=") + "session_key=".Length;
            int num2 = packetString.IndexOf(";", startIndex2);
            string str2 = packetString.Substring(startIndex2, num2 - startIndex2);
            stringBuilder = new StringBuilder();
            stringBuilder.Append("GET /cgi-bin/dynamic/printer/config/reports/devicestatistics.html HTTP/1.1\r\n");
            stringBuilder.Append(
                "Accept: image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-shockwave-flash, */*\r\n");
            stringBuilder.Append("Referer: http://" + ip +
                                 "/cgi-bin/dynamic/reports_and_information.html?sessionid=" + str1 + "&sessionkey=" +
                                 str2 + "\r\n");
            stringBuilder.Append("Accept-Language: pt-BR\r\n");
            stringBuilder.Append(
                "User-Agent: Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; GTB6; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; OfficeLiveConnector.1.4; OfficeLivePatch.1.3; InfoPath.2; FDM; MS-RTC LM 8; MS-RTC EA 2) chromeframe/5.0.342.0\r\n");
            stringBuilder.Append("Accept-Encoding: gzip, deflate\r\n");
            stringBuilder.Append("Host: " + ip + "\r\n");
            stringBuilder.Append("Connection: Keep-Alive\r\n");
            // The session cookies from the login reply authorize this request for the statistics
            // page.
            stringBuilder.Append("Cookie: session_id=" + str1 + "; session_key=" + str2 + "\r\n");
            stringBuilder.Append("\r\n");
            str = stringBuilder.ToString();
            byte[] bytes3 = new byte[str.Length];
            var bytes4 = Encoding.UTF8.GetBytes(str);
            return this.SendPacket(bytes4, ip, 80);

            #endregion
        }

        /// <summary>
        /// Opens a TCP connection, sends the bytes and accumulates the reply as ASCII text. Reading
        /// stops when the peer closes the connection (a zero-byte read) or when the 10-second
        /// receive timeout fires after some data has arrived. A timeout before any data, and any
        /// connect, send, other receive or close error, is rethrown as SocketErrorException with
        /// the host and port.
        /// </summary>
        public string SendPacket(byte[] packet, string ipAddressDestination, int port)
        {
            var socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                System.Net.Sockets.SocketType.Stream,
                System.Net.Sockets.ProtocolType.Tcp);
            socket.ReceiveTimeout = 10000;
            socket.DontFragment = true;
            // IPAddress.Parse requires a literal IP address, so a host name throws here, outside
            // the wrapped try blocks.
            IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(ipAddressDestination), port);
            try
            {
                socket.Connect(ipAddressDestination, port);
            }
            catch (Exception e)
            {
                throw new SocketErrorException($"Failed to connect to host: {ipAddressDestination}:{port}", e);
            }

            try
            {
                socket.SendTo(packet, System.Net.Sockets.SocketFlags.None, remoteEP);
            }
            catch (Exception e)
            {
                throw new SocketErrorException($"Failed to send to host: {ipAddressDestination}:{port}", e);
            }

            EndPoint remoteEP2 = new IPEndPoint(IPAddress.Any, 0);
            string packetString = string.Empty;
            // Each read appends up to 10240 bytes to the accumulated text.
            byte[] buffer = new byte[10240];
            int bytesRead;
            do
            {
                try
                {
                    // A timeout with data already received ends the loop normally; the same
                    // timeout with nothing received is wrapped and thrown.
                    bytesRead = socket.ReceiveFrom(buffer, ref remoteEP2);
                    packetString += Encoding.ASCII.GetString(buffer, 0, bytesRead);
                }
                catch (System.Net.Sockets.SocketException e) when (
                    e.SocketErrorCode == System.Net.Sockets.SocketError.TimedOut && packetString.Length > 0)
                {
                    break;
                }
                catch (Exception e)
                {
                    throw new SocketErrorException(
                        $"Failed to receive package to host: {ipAddressDestination}:{port}", e);
                }
            } while (bytesRead != 0);

            try
            {
                socket.Close();
            }
            catch (Exception e)
            {
                throw new SocketErrorException(
                    $"Failed to disconnect to host: {ipAddressDestination}:{port}", e);
            }

            return packetString;
        }

        #endregion
    }
}
