/*
 * Reads page counts by fetching a status web page over a raw TCP socket and scraping the page's
 * first HTML table, rather than reading SNMP counters. The constructor downloads the page straight
 * into _html, so a connection failure surfaces as a SocketErrorException during construction.
 * LoadCountersList can therefore take the text as present. LoadCountersList cuts out the table,
 * GetCountersDic turns its rows into name/value pairs, and each name is sorted into paper-size
 * buckets by substring match. Supplies come unchanged from the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet9000 : HPStatistics
    {
        /// <summary>
        /// Raw text received by SendPacket, response headers included; only the first table block
        /// in it is parsed.
        /// </summary>
        string _html;
        public HPLaserJet9000(Monitor.Business.PrinterDevice printerDevice)
        {
            Printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");

            DownLoadHTML();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {

            AgentSDK.Log.Debug($"{Printer.Model} ({Printer.IpAddressResolved}) using parser web counters loader. Url: {_html}");

            // Both positions are found on a lowercased copy and then applied to the original, so
            // the slice starts at "<table" and stops just before the first "</table>". A page
            // missing either tag makes Substring throw.
            int index = _html.ToLower().IndexOf("<table");
            int end = _html.ToLower().IndexOf("</table>");
            string str = _html.Substring(index, end - index);

            Dictionary<string, int> counters = GetCountersDic(str);

            Counter cLetter = new Counter(CounterType.PaperLetter);
            // Names containing "a3" feed this counter, which carries the tabloid type.
            Counter cA3 = new Counter(CounterType.PaperTabloid);
            Counter cA4 = new Counter(CounterType.PaperA4);
            Counter cA5 = new Counter(CounterType.PaperA5);
            Counter cOfficeLegal = new Counter(CounterType.PaperOficioLegal);
            Counter cExecutioveLetter = new Counter(CounterType.PaperExecutive);
            Counter cTotal = new Counter(CounterType.General);


            // Matching is case-insensitive and not exclusive: a name such as "Total Carta" adds to
            // both the letter and the general counter. Each bucket writes the same sum to Mono and
            // Total. With rows "A4" = 1520 and "Carta" = 300, cA4 ends at 1520 and cLetter at 300.
            foreach (string name in counters.Keys)
            {
                if (name.ToLower().IndexOf("carta") > -1 || name.ToLower().IndexOf("letter") > -1)
                {
                    cLetter.Mono += counters[name];
                    cLetter.Total += counters[name];
                }
                if (name.ToLower().IndexOf("a4") > -1)
                {
                    cA4.Mono += counters[name];
                    cA4.Total += counters[name];
                }
                if (name.ToLower().IndexOf("a5") > -1)
                {
                    cA5.Mono += counters[name];
                    cA5.Total += counters[name];
                }
                if (name.ToLower().IndexOf("a3") > -1)
                {
                    cA3.Mono += counters[name];
                    cA3.Total += counters[name];
                }
                if (name.ToLower().IndexOf("ofício") > -1)
                {
                    cOfficeLegal.Mono += counters[name];
                    cOfficeLegal.Total += counters[name];
                }
                if (name.ToLower().IndexOf("executivo") > -1)
                {
                    cExecutioveLetter.Mono += counters[name];
                    cExecutioveLetter.Total += counters[name];
                }
                if (name.ToLower().IndexOf("total") > -1)
                {
                    cTotal.Mono += counters[name];
                    cTotal.Total += counters[name];
                }
            }

            // All seven counters are added, including those no row matched, which keep the values
            // the Counter constructor gave them.
            Statistic.AddCounter(Printer, cLetter);
            Statistic.AddCounter(Printer, cA3);
            Statistic.AddCounter(Printer, cA4);
            Statistic.AddCounter(Printer, cA5);
            Statistic.AddCounter(Printer, cOfficeLegal);
            Statistic.AddCounter(Printer, cTotal);
            Statistic.AddCounter(Printer, cExecutioveLetter);
        }

        private Dictionary<string, int> GetCountersDic(string table)
        {
            Dictionary<string, int> counters = new Dictionary<string, int>();

            // 15 is the length of "<td align=left>", so index points just past it. A miss yields
            // -1 + 15 = 14, which fails the loop test and is tested again at the end of each row.
            int index = table.ToLower().IndexOf("<td align=left>") + 15;

            while(index > 16)
            {
                // The row name is the text between the '>' that follows the next "size" and the
                // next "</".
                int iS = table.ToLower().IndexOf("size", index) + 4;
                iS = table.ToLower().IndexOf(">", iS) + 1;
                int iE = table.ToLower().IndexOf("</", iS);

                string counter = table.Substring(iS, iE-iS);

                // Skips five right-aligned cells (14 is the length of "td align=right"); the value
                // is read from the fifth.
                for (int i = 1; i <= 5; i++)
                {
                    iS = table.ToLower().IndexOf("td align=right", iS) + 14;
                }

                iS = table.ToLower().IndexOf("size", iS) + 4;
                iS = table.ToLower().IndexOf(">", iS) + 1;
                iE = table.ToLower().IndexOf("</", iS);

                string stringValue = table.Substring(iS, iE - iS);
                // Keeps the digits before the first '.', so "1520.00" becomes 1520; a value
                // without '.' makes Substring throw.
                stringValue = stringValue.Substring(0, (stringValue.IndexOf(".")));

                // Dictionary.Add throws on a repeated row name.
                counters.Add(counter, Convert.ToInt32(stringValue));

                index = table.ToLower().IndexOf("<td align=left>", iS) + 15;

                // When no further left-aligned row exists, one closing row starting at "<td
                // colspan=5>" (14 characters) is read with a single right-aligned value cell, and
                // then parsing stops.
                if(index == 14)
                {
                    iS = table.ToLower().IndexOf("<td colspan=5>", iS) + 14;

                    iS = table.ToLower().IndexOf("size", iS) + 4;
                    iS = table.ToLower().IndexOf(">", iS) + 1;
                    iE = table.ToLower().IndexOf("</", iS);

                    counter = table.Substring(iS, iE - iS);

                    iS = table.ToLower().IndexOf("td align=right", iS) + 14;

                    iS = table.ToLower().IndexOf("size", iS) + 4;
                    iS = table.ToLower().IndexOf(">", iS) + 1;
                    iE = table.ToLower().IndexOf("</", iS);

                    stringValue = table.Substring(iS, iE - iS);
                    stringValue = stringValue.Substring(0, (stringValue.IndexOf(".")));

                    counters.Add(counter, Convert.ToInt32(stringValue));
                    break;
                }

            }

            return counters;
        }



        /// <summary>
        /// Builds an HTTP/1.1 GET for a fixed path on port 80 by hand. Each line is UTF-8 bytes
        /// followed by CR LF (13, 10), and an extra CR LF ends the header block. Each array holds
        /// the header written in its string, whatever its variable is called. The lines go out in
        /// foreach order, with Host before Connection: Keep-Alive.
        /// </summary>
        public void DownLoadHTML()
        {
            byte[] get = (Encoding.UTF8.GetBytes("GET /tester/LaserJet9000/HP%20LaserJet%209000%20Series_172.31.63.185.htm HTTP/1.1"));
            byte[] userAgent = (Encoding.UTF8.GetBytes("Accept: image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*"));
            byte[] host = (Encoding.UTF8.GetBytes("Accept-Language: pt-br"));
            byte[] range = (Encoding.UTF8.GetBytes("Accept-Encoding: identity"));
            byte[] connection = (Encoding.UTF8.GetBytes("User-Agent: Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; InfoPath.1)"));
            byte[] contentType = (Encoding.UTF8.GetBytes("Host: " + Printer.IpAddressResolved));
            byte[] imageType = (Encoding.UTF8.GetBytes("Connection: Keep-Alive"));

            List<byte> packet = new List<byte>();

            foreach (byte item in get)
            {
                packet.Add(item);
            }
            packet.Add(13);
            packet.Add(10);

            foreach (byte item in userAgent)
            {
                packet.Add(item);
            }
            packet.Add(13);
            packet.Add(10);

            foreach (byte item in host)
            {
                packet.Add(item);
            }
            packet.Add(13);
            packet.Add(10);

            foreach (byte item in range)
            {
                packet.Add(item);
            }
            packet.Add(13);
            packet.Add(10);

            foreach (byte item in contentType)
            {
                packet.Add(item);
            }
            packet.Add(13);
            packet.Add(10);

            foreach (byte item in imageType)
            {
                packet.Add(item);
            }
            packet.Add(13);
            packet.Add(10);
            packet.Add(13);
            packet.Add(10);

            // The address must parse with IPAddress.Parse in SendPacket, so a host name here fails
            // before connecting.
            _html = SendPacket(packet.ToArray(), Printer.IpAddressResolved, 80);
        }

        private Socket _socket;

        /// <summary>
        /// Connects, sends the whole request, then reads until the loop below stops. Each stage
        /// wraps its exception in a SocketErrorException naming the host and port.
        /// </summary>
        private string SendPacket(byte[] packet, string ipAddressDestination, int port)
        {

            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _socket.DontFragment = true;



            IPEndPoint remoteEndpoint = new IPEndPoint(IPAddress.Parse(ipAddressDestination), port);
            EndPoint packetSender = null;

            try
            {
                _socket.Connect(ipAddressDestination, port);
            }
            catch (Exception e)
            {
                throw new SocketErrorException($"Failed to connect to host: {ipAddressDestination}:{port}", e);
            }

            try
            {
                _socket.SendTo(packet, SocketFlags.None, remoteEndpoint);
                // The 1000 ms receive timeout is set after the send and applies to each
                // ReceiveFrom below.
                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
            }
            catch (Exception e)
            {
                throw new SocketErrorException($"Failed to send to host: {ipAddressDestination}:{port}", e);
            }

            packetSender = new IPEndPoint(IPAddress.Any, 0);

            string result = string.Empty;

            // A read whose first byte is 0, which includes a zero-length read into the fresh
            // buffer, ends the loop. Because the request asks for Keep-Alive, the page can instead
            // end with a receive timeout. That exception ends the loop only once more than 1500
            // characters have arrived; otherwise it is rethrown as a failure.
            while (true)
            {
                try
                {
                    byte[] data = new byte[10000];
                    int receivedDataLength = _socket.ReceiveFrom(data, ref packetSender);

                    result += Encoding.UTF8.GetString(data, 0, receivedDataLength);

                    if (data[0] == 0)
                        break;
                }
                catch (Exception e)
                {
                    if (result != null)
                        if (result.Length > 1500)
                        {
                            break;
                        }

                    throw new SocketErrorException($"Failed to receive package to host: {ipAddressDestination}:{port}", e);
                }
            }

            try
            {
                _socket.Close();
            }
            catch (Exception e)
            {
                throw new SocketErrorException($"Failed to disconnect to host: {ipAddressDestination}:{port}", e);
            }

            return result;
        }
    }
}
