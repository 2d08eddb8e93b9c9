/*
 * Gathers copy-engine and fax page counters for one HP model by scraping its web usage page
 * instead of querying SNMP. The constructor sends a hand-built HTTP GET over a raw TCP socket to
 * port 80 and keeps the whole response text in _html. LoadCountersList then cuts tables out of
 * that text by id, parses each row into a media-name-to-count dictionary, and sums the
 * dictionaries into one total counter plus one counter per paper size. Supplies come from the base
 * class unchanged. Because the download runs in the constructor, a connect or send failure stops
 * construction with a SocketErrorException.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using SupplyType = dalvaLin.Monitor.Business.Supplies.SupplyType;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// BETA ALERT -> This Statistics class contains part of Copier Engines and all Fax Statistics
    /// </summary>
    public class HPCM8060Color : HPStatistics
    {
        /// <summary>
        /// Holds the raw HTTP response, headers included, fetched once at construction; every table
        /// lookup searches this same string, so counters reflect the page as it was when the object
        /// was built.
        /// </summary>
        private string _html;
        /// <summary>
        /// Replaced by a new socket on each SendPacket call and closed before that call returns.
        /// </summary>
        private Socket _socket;

        public HPCM8060Color(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            // Must run before LoadCountersList, which reads _html without checking whether it was
            // filled.
            DownloadHTML();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            // The text appended to this log line is the full downloaded response, not an address.
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: " + _html);

            #region Capturando as flatbeds

            // Each number selects the table whose id is "tbl-" plus that number; if no such table
            // exists, that area yields no counters.
            var flatbedColor = CopydevicePart(9349, _html);
            var flatbedMonof = CopydevicePart(9348, _html);

            #endregion

            #region Capturando adf

            // ADF tables use the same lookup; a missing id gives an empty dictionary, which adds
            // nothing to any total below.
            var adffColor = CopydevicePart(9137, _html);
            var adfMonoff = CopydevicePart(9136, _html);

            #endregion

            #region Capturando fax

            var faxColor = CopydevicePart(9177, _html);

            #endregion

            #region AdicionandoContadores

            // Flatbed colour, ADF colour and fax go into Color; flatbed mono and ADF mono
            // go into Mono.
            var adAll = new Counter() { Type = CounterType.TotalPrints };

            // Example: flatbed colour {A4: 10, Carta: 5}, ADF colour {A4: 3}, empty fax, ADF mono
            // {A4: 20} and empty flatbed mono give Color 18, Mono 20 and Total 38.
            foreach (var item in flatbedColor.Values)
                adAll.Color += item;

            foreach (var item in adffColor.Values)
                adAll.Color += item;

            foreach (var item in faxColor.Values)
                adAll.Color += item;

            foreach (var item in adfMonoff.Values)
                adAll.Mono += item;

            foreach (var item in flatbedMonof.Values)
                adAll.Mono += item;

            adAll.Total = adAll.Mono + adAll.Color;
            Statistic.AddCounter(printerDevice, adAll);



            #region indeterminado

            // Per-size accumulators, colour in the first group and mono in the second; colour A4
            // pages collect in cmA4Carta.
            var cmA4Carta = 0;
            var cmA3 = 0;
            var cmCarta = 0;
            var cmA4 = 0;
            var cmA5 = 0;
            var cmExecutivo = 0;
            var cmOficio = 0;

            var cmA4_mono = 0;
            var cmA3_mono = 0;
            var cmA5_mono = 0;
            var cmCarta_mono = 0;
            var cmExecutivo_mono = 0;
            var cmOficio_mono = 0;

            #endregion

            #region Preenchendo os contadores


            // Matching is a substring test on the lowercased media name, so a key containing both
            // "a4" and "carta" is counted under both sizes, and a key matching none of the six
            // names is dropped from the per-size counters while still counting in the total above.
            foreach (var key in flatbedColor.Keys)
            {

                // The flatbed colour table assigns rather than adds; if two keys match the same
                // size, the last one read wins.
                if (key.ToLower().IndexOf("carta") > -1)
                  cmCarta = flatbedColor[key];

                if (key.ToLower().IndexOf("a4") > -1)
                    cmA4Carta = flatbedColor[key];

                if (key.ToLower().IndexOf("a5") > -1)
                    cmA5 = flatbedColor[key];

                if (key.ToLower().IndexOf("a3") > -1)
                    cmA3 = flatbedColor[key];

                if (key.ToLower().IndexOf("executivo") > -1)
                    cmExecutivo = flatbedColor[key];

                if (key.ToLower().IndexOf("oficio") > -1)
                    cmOficio = flatbedColor[key];
            }


            // The ADF and fax tables add on top of the flatbed colour values; the ADF-mono table
            // goes into the mono totals.
            foreach (var key in adffColor.Keys)
            {

                if (key.ToLower().IndexOf("carta") > -1)
                    cmCarta += adffColor[key];

                if (key.ToLower().IndexOf("a4") > -1)
                    cmA4Carta += adffColor[key];

                if (key.ToLower().IndexOf("a5") > -1)
                    cmA5 += adffColor[key];

                if (key.ToLower().IndexOf("a3") > -1)
                    cmA3 += adffColor[key];

                if (key.ToLower().IndexOf("executivo") > -1)
                    cmExecutivo += adffColor[key];

                if (key.ToLower().IndexOf("oficio") > -1)
                    cmOficio += adffColor[key];
            }


            foreach (var key in faxColor.Keys)
            {

                if (key.ToLower().IndexOf("carta") > -1)
                    cmCarta += faxColor[key];

                if (key.ToLower().IndexOf("a4") > -1)
                    cmA4Carta += faxColor[key];

                if (key.ToLower().IndexOf("a5") > -1)
                    cmA5 += faxColor[key];

                if (key.ToLower().IndexOf("a3") > -1)
                    cmA3 += faxColor[key];

                if (key.ToLower().IndexOf("executivo") > -1)
                    cmExecutivo += faxColor[key];

                if (key.ToLower().IndexOf("oficio") > -1)
                    cmOficio += faxColor[key];
            }


            // The mono accumulators start at zero here, so ADF mono values are the first ones
            // added and flatbed mono values are added on top.
            foreach (var key in adfMonoff.Keys)
            {

                if (key.ToLower().IndexOf("carta") > -1)
                    cmCarta_mono += adfMonoff[key];

                if (key.ToLower().IndexOf("a4") > -1)
                    cmA4_mono += adfMonoff[key];

                if (key.ToLower().IndexOf("a5") > -1)
                    cmA5_mono += adfMonoff[key];

                if (key.ToLower().IndexOf("a3") > -1)
                    cmA3_mono += adfMonoff[key];

                if (key.ToLower().IndexOf("executivo") > -1)
                    cmExecutivo_mono += adfMonoff[key];

                if (key.ToLower().IndexOf("oficio") > -1)
                    cmOficio_mono += adfMonoff[key];
            }


            // Flatbed mono values add on top of the ADF mono values.
            foreach (var key in flatbedMonof.Keys)
            {

                if (key.ToLower().IndexOf("carta") > -1)
                    cmCarta_mono += flatbedMonof[key];

                if (key.ToLower().IndexOf("a4") > -1)
                    cmA4_mono += flatbedMonof[key];

                if (key.ToLower().IndexOf("a5") > -1)
                    cmA5_mono += flatbedMonof[key];

                if (key.ToLower().IndexOf("a3") > -1)
                    cmA3_mono += flatbedMonof[key];

                if (key.ToLower().IndexOf("executivo") > -1)
                    cmExecutivo_mono += flatbedMonof[key];

                if (key.ToLower().IndexOf("oficio") > -1)
                    cmOficio_mono += flatbedMonof[key];
            }

            #endregion

            // A size gets a counter only when its colour plus mono sum is above zero, so sizes
            // never seen on the page produce no entry. Each counter carries both parts, with Total
            // as their sum.
            if ((cmCarta_mono + cmCarta) > 0)
            {
                var c = new Counter();
                c.Type = CounterType.CopyEngines_ColorLetter;
                c.Color = cmCarta;
                c.Mono = cmCarta_mono;
                c.Total = c.Mono + c.Color;
                Statistic.AddCounter(printerDevice, c);
            }

            if ((cmA3 + cmA3_mono) > 0)
            {
                var c = new Counter();
                c.Type = CounterType.CopyEngines_ColorA3;
                c.Color = cmA3;
                c.Mono = cmA3_mono;
                c.Total = c.Mono + c.Color;
                Statistic.AddCounter(printerDevice, c);
            }

            if ((cmA4Carta + cmA4_mono) > 0)
            {
                var c = new Counter();
                c.Type = CounterType.CopyEngines_ColorA4;
                c.Color = cmA4Carta;
                c.Mono = cmA4_mono;
                c.Total = c.Mono + c.Color;
                Statistic.AddCounter(printerDevice, c);
            }

            if ((cmA5 + cmA5_mono) > 0)
            {
                var c = new Counter();
                c.Type = CounterType.CopyEngines_ColorA5;
                c.Color = cmA5;
                c.Mono = cmA5_mono;

                c.Total = c.Mono + c.Color;
                Statistic.AddCounter(printerDevice, c);
            }

            if ((cmExecutivo + cmExecutivo_mono) > 0)
            {
                var c = new Counter();
                c.Type = CounterType.CopyEngines_ColorExecutivo;
                c.Color = cmExecutivo;
                c.Mono = cmExecutivo_mono;
                c.Total = c.Mono + c.Color;
                Statistic.AddCounter(printerDevice, c);
            }

            if ((cmOficio + cmOficio_mono) > 0)
            {
                var c = new Counter();
                c.Type = CounterType.CopyEngines_ColorOficio;
                c.Color = cmOficio;
                c.Mono = cmOficio_mono;
                c.Total = c.Mono + c.Color;
                Statistic.AddCounter(printerDevice, c);
            }

            #endregion           
        }

        // Pega todos os contadores de uma determinada area
        private Dictionary<string, int> CopydevicePart(int cod, string html)
        {
            // Area
            var index = html.ToLower().IndexOf("id=tbl-" + cod);
            // The search is a literal prefix match on the lowercased page, so the id must appear
            // unquoted, and the first occurrence wins. A longer id that starts with the same
            // digits would also match.
            if (index < 0)
                return new Dictionary<string, int>();
            var finitem = html.ToLower().IndexOf("</table>", index);
            // The slice runs from the id attribute up to, but not including, the next closing
            // table tag, so the text passed on starts inside the table's opening tag.
            var table = html.Substring(index, finitem - index);

            // Contadores
            return GetAllCountersFromTable(table);
        }

        // Pega todos os contadores de uma determinada tabela html
        private Dictionary<string, int> GetAllCountersFromTable(string table)
        {
            // Keys are the media text exactly as it appears in the page; a media name repeated
            // within one table makes Add throw.
            var rtn = new Dictionary<string, int>();

            // Encontrando primeira linha de dados
            var index = table.ToLower().IndexOf("hptableheader");
            // Parsing starts at the first row after the header row.
            index = table.ToLower().IndexOf("hptablerow", index);

            // Capturando lista de colunas 
            while (index > 15)
            {
                // Media
                index = table.ToLower().IndexOf("hppagetext", index) + 11;
                // The +11 skips the ten letters of the class name plus one more character; the
                // media name runs from there to the next closing tag.
                var finitem = table.IndexOf("</", index);
                var midia = table.Substring(index, finitem - index);

                // Pulando colunas
                index = table.ToLower().IndexOf("hppagetext", index) + 10;
                index = table.ToLower().IndexOf("hppagetext", index) + 10;
                index = table.ToLower().IndexOf("hppagetext", index) + 10;
                index = table.ToLower().IndexOf("hppagetext", index) + 10;

                // Pegando valor
                index = table.ToLower().IndexOf("hppagetext", index) + 11;
                finitem = table.IndexOf("</", index);
                // Dots are removed as thousands separators and everything from the first comma on
                // is dropped. For example, "12.345,00" becomes "12345"; a value with no comma
                // cannot be cut this way and raises an exception.
                var valor = table.Substring(index, finitem - index).Replace(".", "");
                valor = valor.Substring(0, valor.IndexOf(","));

                // Salvando
                rtn.Add(midia, Convert.ToInt32(valor));

                // Redefinindo o item de busca
                index = table.ToLower().IndexOf("hptablerow", index) + 10;
            }

            // The loop ends when no further row is found: IndexOf returns -1, the +10 makes index
            // 9, and 9 fails the greater-than-15 test.
            return rtn;
        }

        private void DownloadHTML()
        {
            // Each part is encoded separately and joined below with CR LF (bytes 13 and 10).
            var pedido1 = Encoding.UTF8.GetBytes("GET /hp/device/this.LCDispatcher?nav=hp.Usage HTTP/1.1");
            var pedido2 = Encoding.UTF8.GetBytes("Accept: image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*");
            var pedido3 = Encoding.UTF8.GetBytes("Accept-Language: pt-br");
            // Only an uncompressed body is requested, since the text parser cannot read a
            // compressed one.
            var pedido4 = Encoding.UTF8.GetBytes("Accept-Encoding: identity");
            var pedido6 = Encoding.UTF8.GetBytes("Host: " + printerDevice.IpAddressResolved);
            var pedido7 = Encoding.UTF8.GetBytes("Connection: Keep-Alive");

            var pedidobytes = new List<byte>();
            foreach (var item in pedido1)
                pedidobytes.Add(item);
            pedidobytes.Add(13);
            pedidobytes.Add(10);
            foreach (var item in pedido2)
                pedidobytes.Add(item);
            pedidobytes.Add(13);
            pedidobytes.Add(10);
            foreach (var item in pedido3)
                pedidobytes.Add(item);
            pedidobytes.Add(13);
            pedidobytes.Add(10);
            foreach (var item in pedido4)
                pedidobytes.Add(item);
            pedidobytes.Add(13);
            pedidobytes.Add(10);
            foreach (var item in pedido6)
                pedidobytes.Add(item);
            pedidobytes.Add(13);
            pedidobytes.Add(10);
            foreach (var item in pedido7)
                pedidobytes.Add(item);
            pedidobytes.Add(13);
            pedidobytes.Add(10);
            // The second CR LF leaves an empty line, which ends the header block; without it the
            // server would keep waiting for more headers.
            pedidobytes.Add(13);
            pedidobytes.Add(10);

            // The request is sent as plain HTTP to port 80, and the returned text still includes
            // the status line and response headers.
            _html = SendPacket(pedidobytes.ToArray(), printerDevice.IpAddressResolved, 80);
        }

        private string SendPacket(byte[] packet, string ipAddressDestination, int port)
        {
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _socket.DontFragment = true;

            // IPAddress.Parse needs IpAddressResolved to be a literal IP address; a host name
            // throws here, before any connection is tried and outside the wrapped error handling.
            var ep = new IPEndPoint(IPAddress.Parse(ipAddressDestination), port);

            try
            {
                _socket.Connect(ipAddressDestination, port);
            }
            catch (Exception ex)
            {
                throw new SocketErrorException($"Failed to connect to host: {ipAddressDestination}:{port}", ex);
            }

            try
            {
                _socket.SendTo(packet, SocketFlags.None, ep);
                // The one-second timeout is set after sending and applies to each ReceiveFrom call
                // in the loop below.
                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
            }
            catch (Exception ex)
            {
                throw new SocketErrorException($"Failed to send to host: {ipAddressDestination}:{port}", ex);
            }

            EndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
            var textReceived = string.Empty;

            while (true)
            {
                try
                {
                    var receivedBytes = new byte[10000];
                    // Each call reads at most 10000 bytes, and the decoded text of every chunk is
                    // appended in arrival order.
                    var size = _socket.ReceiveFrom(receivedBytes, ref endPoint);

                    textReceived += Encoding.UTF8.GetString(receivedBytes, 0, size);


                    // The buffer is new and zero-filled on every pass, so its first byte is 0 when
                    // the peer has closed the connection and size is 0; data that itself starts
                    // with a zero byte also ends the loop.
                    if (receivedBytes[0] == 0)
                        break;
                }
                catch
                {
                    // A timeout or other receive error counts as the end of the page once more
                    // than 1500 characters have arrived. With Connection: Keep-Alive the server
                    // may hold the connection open, so this can be how the loop normally ends.
                    // Otherwise the original exception is rethrown without wrapping.
                    if (textReceived != null && textReceived.Length > 1500)
                        break;

                    throw;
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


            // Returns the whole response as one string, with headers and body together.
            return textReceived;
        }
    }
}
