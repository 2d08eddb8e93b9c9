/*
 * Reads the page counters of an HP Color LaserJet CP6015 from its embedded web page instead of
 * SNMP. The constructor immediately opens a raw TCP connection to port 80, sends a hand-built HTTP
 * GET and keeps the whole reply (headers and body) in _html. LoadCountersList must therefore run
 * after construction. It cuts one table out of that text and hands it to GetAllCoutnersFromTable,
 * which turns each row into a mono/colour Counter keyed by its label. It then sums the rows into
 * paper-size counters by substring match and registers every non-zero counter. Supplies are left
 * entirely to the HPStatistics base.
 */
using JalvaTec.Core.Net.Protocols.SNMP;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetCP6015 : HPStatistics
    {
        /// <summary>
        /// Full raw HTTP response text, filled once by DownloadHTML during construction and read by
        /// LoadCountersList.
        /// </summary>
        private string _html;

        public HPColorLaserJetCP6015(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            // Network I/O happens here, so constructing the object can throw SocketErrorException
            // when the printer is unreachable.
            DownloadHTML();
        }
        
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {            
            //Detect counter for page type
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_html}");

            // The slice runs from the start of the "tbl-10144" marker up to the next closing table
            // tag; both strings must be present in the page for the index arithmetic to give a
            // valid range.
            int firstIndex = _html.ToLower().IndexOf("tbl-10144");
            int lastIndex = _html.ToLower().IndexOf("</table>",firstIndex);
            string html = _html.Substring(firstIndex,lastIndex - firstIndex);

            Dictionary<string, Counter> countersDictionary = GetAllCoutnersFromTable(html);

            Counter counterTotalB = new Counter(CounterType.TotalB);
            Counter counterTotalA3 = new Counter(CounterType.Total_A3);
            Counter counterTotalA4 = new Counter(CounterType.Total_A4);
            Counter counterTotalA5 = new Counter(CounterType.Total_A5);
            Counter counterTotalLegal = new Counter(CounterType.Total_Legal);
            Counter counterTotalExecutivo = new Counter(CounterType.Total_Executivo);
            Counter counterTotalGeneral = new Counter(CounterType.Total);

            // Keys are row labels from the page, matched case-insensitively by substring against
            // Portuguese paper names. One label can feed several buckets: a label containing both
            // "a4" and "total" would be added to both counterTotalA4 and counterTotalGeneral.
            foreach (string key in countersDictionary.Keys)
            {
                if (key.ToLower().IndexOf("carta") > -1)
                {
                    counterTotalB.Color += countersDictionary[key].Color;
                    counterTotalB.Mono += countersDictionary[key].Mono;
                    counterTotalB.Total += countersDictionary[key].Total;
                }
                if(key.ToLower().IndexOf("a4") > -1)
                {
                    counterTotalA4.Color += countersDictionary[key].Color;
                    counterTotalA4.Mono += countersDictionary[key].Mono;
                    counterTotalA4.Total += countersDictionary[key].Total;
                }
                if (key.ToLower().IndexOf("a5") > -1)
                {
                    counterTotalA5.Color += countersDictionary[key].Color;
                    counterTotalA5.Mono += countersDictionary[key].Mono;
                    counterTotalA5.Total += countersDictionary[key].Total;
                }
                if (key.ToLower().IndexOf("a3") > -1)
                {
                    counterTotalA3.Color += countersDictionary[key].Color;
                    counterTotalA3.Mono += countersDictionary[key].Mono;
                    counterTotalA3.Total += countersDictionary[key].Total;
                }
                if (key.ToLower().IndexOf("ofício") > -1)
                {
                    counterTotalLegal.Color += countersDictionary[key].Color;
                    counterTotalLegal.Mono += countersDictionary[key].Mono;
                    counterTotalLegal.Total += countersDictionary[key].Total;
                }
                if (key.ToLower().IndexOf("executivo") > -1)
                {
                    counterTotalExecutivo.Color += countersDictionary[key].Color;
                    counterTotalExecutivo.Mono += countersDictionary[key].Mono;
                    counterTotalExecutivo.Total += countersDictionary[key].Total;
                }
                if (key.ToLower().IndexOf("total") > -1)
                {
                    counterTotalGeneral.Color += countersDictionary[key].Color;
                    counterTotalGeneral.Mono += countersDictionary[key].Mono;
                    counterTotalGeneral.Total += countersDictionary[key].Total;
                }

            }
            // Buckets that matched nothing, or only zero rows, stay at Total 0 and are not
            // registered.
            if (counterTotalB.Total > 0) Statistic.AddCounter(printerDevice, counterTotalB);
            if (counterTotalA3.Total > 0) Statistic.AddCounter(printerDevice, counterTotalA3);            
            if (counterTotalA4.Total > 0) Statistic.AddCounter(printerDevice, counterTotalA4);            
            if (counterTotalA5.Total > 0) Statistic.AddCounter(printerDevice, counterTotalA5);            
            if (counterTotalLegal.Total > 0) Statistic.AddCounter(printerDevice, counterTotalLegal);            
            if (counterTotalGeneral.Total > 0) Statistic.AddCounter(printerDevice, counterTotalGeneral);            
            if (counterTotalExecutivo.Total > 0) Statistic.AddCounter(printerDevice, counterTotalExecutivo);            
        }

        /// <summary>
        /// Walks the table text by searching for marker strings rather than parsing HTML. The +18
        /// and +11 offsets step just past "hptablerowaltcolor" and "hptablerow". A row label is the
        /// text after the next "hppagetext" up to "&lt;/", with "&gt;" removed and trimmed. Numbers
        /// are normalised by dropping "." and cutting at ",", so "1.234,00" becomes "1234" before
        /// Convert.ToInt32. A duplicate label makes Dictionary.Add throw.
        /// </summary>
        Dictionary<string, Counter> GetAllCoutnersFromTable(string table)
        {
            Dictionary<string, Counter> countersList = new Dictionary<string, Counter>();

            int startIndex = table.ToLower().IndexOf("hptablerowaltcolor") + 18;
            startIndex = table.ToLower().IndexOf("hptablerow",startIndex) + 11;

            Counter cons = new Counter();
            string range = "";
            string uso = "";
            // Ends when the search for the next row fails. IndexOf then returns -1 and -1 + 10
            // gives 9, which is not above 15.
            while(startIndex > 15)
            {
                startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 11;
                int endIndex = table.ToLower().IndexOf("</", startIndex);
                string paperSize = table.Substring(startIndex, endIndex - startIndex).Replace(">", "").Trim();

                // The total row holds only two numeric cells after its label (mono, then colour).
                // It is also treated as the last row: the method returns here, so any rows after
                // it are never read.
                if (paperSize.ToLower().IndexOf("total") > -1)
                {
                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 11;
                    endIndex = table.ToLower().IndexOf("</", startIndex);
                    uso = table.Substring(startIndex, endIndex - startIndex).Replace(".","");
                    if(uso.IndexOf(",") > -1)
                    {
                        uso = uso.Substring(0,uso.IndexOf(","));
                    }

                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 11;
                    endIndex = table.ToLower().IndexOf("</", startIndex);
                    range = table.Substring(startIndex, endIndex - startIndex).Replace(".", "");
                    if (range.IndexOf(",") > -1)
                    {
                        range = range.Substring(0, range.IndexOf(","));
                    }

                    cons = new Counter();
                    cons.Mono = Convert.ToInt32(uso.Replace(">", "").Trim());
                    cons.Color = Convert.ToInt32(range.Replace(">", "").Trim());
                    cons.Total = cons.Color + cons.Mono;

                    countersList.Add(paperSize, cons);

                    return countersList;
                }
                else
                {                    
                    // Ordinary rows have six cells between the label and the two values read
                    // below. These are skipped by advancing past six further "hppagetext" markers.
                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 10;
                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 10;
                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 10;
                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 10;
                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 10;
                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 10;

                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 11;
                    endIndex = table.ToLower().IndexOf("</", startIndex);
                    // The first value read is stored as Mono and the second as Color. Total is
                    // always their sum, never a value taken from the page.
                    uso = table.Substring(startIndex, endIndex - startIndex).Replace(".", "");
                    if (uso.IndexOf(",") > -1)
                    {
                        uso = uso.Substring(0, uso.IndexOf(","));
                    }

                    startIndex = table.ToLower().IndexOf("hppagetext", startIndex) + 11;
                    endIndex = table.ToLower().IndexOf("</", startIndex);
                    range = table.Substring(startIndex, endIndex - startIndex).Replace(".", "");
                    if (range.IndexOf(",") > -1)
                    {
                        range = range.Substring(0, range.IndexOf(","));
                    }

                    cons = new Counter();
                    cons.Mono = Convert.ToInt32(uso.Replace(">", "").Trim());
                    cons.Color = Convert.ToInt32(range.Replace(">", "").Trim());
                    cons.Total = cons.Mono + cons.Color;

                    countersList.Add(paperSize, cons);
                    // Moves past the next row marker so the following iteration starts on the next
                    // row; a failed search drives startIndex below the loop bound.
                    startIndex = table.ToLower().IndexOf("hptablerow", startIndex) + 10;
                }
            }

            return countersList;
        }

        private Socket _socket;
        private void DownloadHTML()
        {
            // Each header line is appended below with CR LF (0x0D 0x0A), and an extra CR LF after
            // the last header ends the header block as HTTP/1.1 requires.
            byte[] GET = Encoding.UTF8.GetBytes("GET /hp/device/this.LCDispatcher?nav=hp.Usage HTTP/1.1");
            byte[] Accept = Encoding.UTF8.GetBytes("Accept: image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*");
            byte[] AcceptLanguage = Encoding.UTF8.GetBytes("Accept-Language: pt-br");
            byte[] AcceptEncoding = Encoding.UTF8.GetBytes("Accept-Encoding: identity");
            byte[] userAgent = Encoding.UTF8.GetBytes("User-Agent: Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; InfoPath.1)");
            // The Host header carries the resolved IP address, the same one SendPacket connects
            // to.
            byte[] Host = Encoding.UTF8.GetBytes("Host: " + printerDevice.IpAddressResolved);
            // With Keep-Alive the printer may leave the connection open after replying, so
            // SendPacket cannot rely on the server closing it and also stops on a receive timeout.
            byte[] Connection = Encoding.UTF8.GetBytes("Connection: Keep-Alive");

            List<byte> request = new List<byte>();
            foreach (byte b in GET) request.Add(b);
            request.Add(0x0D);
            request.Add(0x0A);
            foreach (byte b in Accept) request.Add(b);
            request.Add(0x0D);
            request.Add(0x0A);
            foreach (byte b in AcceptLanguage) request.Add(b);
            request.Add(0x0D);
            request.Add(0x0A);
            foreach (byte b in AcceptEncoding) request.Add(b);
            request.Add(0x0D);
            request.Add(0x0A);
            foreach (byte b in Host) request.Add(b);
            request.Add(0x0D);
            request.Add(0x0A);
            foreach (byte b in Connection) request.Add(b);
            request.Add(0x0D);
            request.Add(0x0A);
            request.Add(0x0D);
            request.Add(0x0A);

            // The reply is stored unparsed, status line and headers included; LoadCountersList
            // only searches it for markers, so the headers do no harm.
            _html = SendPacket(request.ToArray(), printerDevice.IpAddressResolved, 80);
                      
        }

        /// <summary>
        /// Creates a new TCP socket on every call and keeps it in _socket until it is closed at the
        /// end. IPAddress.Parse runs outside the try blocks, so an address that is not a literal IP
        /// fails with a FormatException rather than a SocketErrorException.
        /// </summary>
        private string SendPacket(byte[] packet, string ipAddressDestination, int port)
        {
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _socket.DontFragment = true;
            IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Parse(ipAddressDestination), port);

            //Try to connect
            try
            {
                _socket.Connect(ipAddressDestination, port);
            }
            catch (Exception ex)
            {
                throw new SocketErrorException($"Failed to connect to host: {ipAddressDestination}:{port}", ex);
            }
            
            //Try to send packet
            try
            {
                _socket.SendTo(packet, SocketFlags.None, remoteEndPoint);
                // The 1000 ms receive timeout is set only after sending; it bounds each
                // ReceiveFrom in the loop below.
                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
            }
            catch (Exception ex)
            {
                throw new SocketErrorException($"Failed to send to host: {ipAddressDestination}:{port}", ex);
            }
            
            EndPoint Remote = new IPEndPoint(IPAddress.Any, 0);
            String response = string.Empty;

            while (true)
            {
                try
                {
                    // A fresh zeroed buffer each pass means a zero-byte read (connection closed by
                    // the printer) leaves data[0] at 0, which ends the loop below. A chunk whose
                    // first byte is itself 0 ends it the same way.
                    byte[] data = new byte[10000];
                    int rec = _socket.ReceiveFrom(data, ref Remote);

                    response += Encoding.UTF8.GetString(data, 0, rec);

                    if (data[0] == 0)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {

                    // A receive failure, typically the 1 s timeout on a kept-alive connection,
                    // counts as end of data once more than 1500 characters have arrived. Shorter
                    // replies are reported as a failure.
                    if(response != null && response.Length > 1500)
                    {
                        break;
                    }
                    throw new SocketErrorException($"Failed to receive package to host: {ipAddressDestination}:{port}", ex);
                }
            }

            try
            {
                _socket.Close();
            }
            catch (Exception ex)
            {
                throw new SocketErrorException($"Failed to disconnect to host: {ipAddressDestination}:{port}", ex);
            }

            return response;
        }
    }
}
