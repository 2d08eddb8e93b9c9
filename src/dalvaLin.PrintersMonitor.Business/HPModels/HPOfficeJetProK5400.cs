/*
 * Collects page counters, ink levels and fixed capability flags for one printer, partly over SNMP
 * and partly by reading the device's own status page. The constructor fetches that page once over
 * a raw TCP socket on port 80. It stores the whole HTTP response, headers included, in _html.
 * LoadCountersList and LoadSuppliesList then search that cached text with plain IndexOf and
 * Substring calls, so both depend on the constructor having succeeded. Results go to
 * Statistic.AddCounter and Statistic.AddSupply against the same printerDevice.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
    using FensaTra.SDK.Setup;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;

    public class HPOfficeJetProK5400 : HPStatistics
    {
        /// <summary>
        /// Created anew inside SendPacket for each request and closed there before the response is
        /// returned.
        /// </summary>
        private Socket _socket;
        /// <summary>
        /// Raw response text from LoadHTML, including the status line and headers; both loaders
        /// lower-case it on every lookup so their searches ignore case.
        /// </summary>
        private string _html;

        public HPOfficeJetProK5400(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");

            // The network fetch runs inside the constructor, so a connection, send or receive
            // failure surfaces as a SocketErrorException from construction rather than from a
            // loader.
            LoadHTML();
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);

            // The SNMP total is recorded even when it is zero or negative; the HTML fallback below
            // then adds a second Total counter.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);

            Statistic.AddCounter(this.printerDevice, counter);

            // Only a non-positive SNMP reading triggers the page search; any positive value ends
            // the method here.
            if (counter.Total <= 0)
            {
                // A response under 50 characters is treated as holding no usable page, and no
                // fallback counter is added.
                if (_html.Length < 50)
                    return;

                AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_html}");

                // Looks first for the device-details table and otherwise for the media-usage
                // section; strInfo becomes the text from that marker up to the next closing table
                // tag.
                int index = _html.ToLower().IndexOf("tabledevicedetails");
                int length = 0;
                if (index == -1)
                {
                    index = _html.ToLower().IndexOf("accumulated media usage");
                    length = _html.ToLower().IndexOf("</table>", index);
                }

                length = _html.ToLower().IndexOf("</table>", index);

                string strInfo = _html.Substring(index, length - index);

                // Tries the page-count label in three page languages in turn (Portuguese, English,
                // Spanish); if none appears, the method returns with only the SNMP counter
                // recorded.
                index = strInfo.ToLower().IndexOf("contagem total ");
                if (index == -1)
                {
                    index = strInfo.ToLower().IndexOf("total page count");
                    if (index == -1)
                    {
                        index = strInfo.ToLower().IndexOf("recuento total de");
                    }
                }

                if (index == -1)
                    return;

                index = strInfo.ToLower().IndexOf("<td>", index) + 4;
                length = strInfo.ToLower().IndexOf("</td>", index);

                string strPagesCount = strInfo.Substring(index, length - index).Replace("\r", "").Replace("\n", "").Replace(" ", "");
                counter = new Counter(CounterType.Total);

                // An empty cell adds nothing; otherwise Convert.ToInt32 throws if the cell holds
                // anything but an integer once spaces and line breaks are gone.
                if (strPagesCount != "")
                {
                    counter.Total = Convert.ToInt32(strPagesCount);
                    Statistic.AddCounter(this.printerDevice, counter);
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // Skips supply parsing for a response under 50 characters.
            if (_html != null && _html.Length < 50)
                return;

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {_html}");

            // The four colour blocks below repeat one pattern. Find the colour's image path and
            // append the next table cell's text to the description. Cut the part number from
            // between the first parentheses and map it to a capacity. Then read the percentage
            // from the page's script variable.
            Supply supply = new Supply();

            supply.Description = "Cartridge Cyan ";
            int index = _html.ToLower().IndexOf("/cyan.gif");
            index = _html.ToLower().IndexOf("<td>", index) + 4;
            int length = _html.ToLower().IndexOf("</td>", index);
            supply.Description += _html.Substring(index, length - index);
            supply.ClientControlID = "/index.htm?cat=info&page=printerInfo/cyan.gif";
            // Example: a description such as Cartridge Cyan X (C9386A) puts index just past '('
            // and length at ')', so PartNumber is C9386A. With no parentheses the Substring call
            // gets a negative length and throws.
            index = supply.Description.ToLower().IndexOf("(") + 1;
            length = supply.Description.ToLower().IndexOf(")");
            supply.PartNumber = supply.Description.Substring(index, length - index);
            supply.Type = SupplyType.Toner;
            supply.ColorantValue = "Cyan";
            // Part numbers compare in lower case, so C9386A matches c9386a. Exact numbers are
            // checked before the substring test for xl, and anything unmatched gets -2.
            if (supply.PartNumber.ToLower() == "c9386a")
                supply.MaxCapacity = 620;
            else if (supply.PartNumber.ToLower() == "c9386an")
                supply.MaxCapacity = 860;
            else if (supply.PartNumber.ToLower() == "c9391an")
                supply.MaxCapacity = 1700;
            else if (supply.PartNumber.ToLower().IndexOf("xl") > -1)
                supply.MaxCapacity = 1200;
            else
                supply.MaxCapacity = -2;
            // Level is set to -3 for every cartridge here; the reading itself goes into
            // StatusRemain.
            supply.Level = -3;
            // Reads the cyan level from the page script. For text like var cyanInk = 45; the slice
            // between '=' and ';' with spaces removed is 45, stored as StatusRemain.
            index = _html.ToLower().IndexOf("var cyanink");
            index = _html.ToLower().IndexOf("=", index) + 1;
            length = _html.ToLower().IndexOf(";", index);
            string percentage = _html.Substring(index, length - index).Replace(" ", "");
            supply.StatusRemain = Convert.ToInt32(percentage);
            // Each supply is added as soon as it is complete, so a parse exception in a later
            // colour leaves the earlier ones already recorded.
            Statistic.AddSupply(this.printerDevice, supply);

            supply = new Supply();
            supply.Description = "Cartridge Magenta ";
            // Same steps as cyan, keyed on the magenta image, part numbers and script variable.
            index = _html.ToLower().IndexOf("/magenta.gif");
            index = _html.ToLower().IndexOf("<td>", index) + 4;
            length = _html.ToLower().IndexOf("</td>", index);
            supply.Description += _html.Substring(index, length - index);
            supply.ClientControlID = "/index.htm?cat=info&page=printerInfo/magenta.gif";
            index = supply.Description.ToLower().IndexOf("(") + 1;
            length = supply.Description.ToLower().IndexOf(")");
            supply.PartNumber = supply.Description.Substring(index, length - index);
            supply.Type = SupplyType.Toner;
            supply.ColorantValue = "Magenta";
            if (supply.PartNumber.ToLower() == "c9387a")
                supply.MaxCapacity = 620;
            else if (supply.PartNumber.ToLower() == "c9387an")
                supply.MaxCapacity = 860;
            else if (supply.PartNumber.ToLower() == "c9392an")
                supply.MaxCapacity = 1980;
            else if (supply.PartNumber.ToLower().IndexOf("xl") > -1)
                supply.MaxCapacity = 1200;
            else
                supply.MaxCapacity = -2;
            supply.Level = -3;
            index = _html.ToLower().IndexOf("var magentaink");
            index = _html.ToLower().IndexOf("=", index) + 1;
            length = _html.ToLower().IndexOf(";", index);
            percentage = _html.Substring(index, length - index).Replace(" ", "");
            supply.StatusRemain = Convert.ToInt32(percentage);
            Statistic.AddSupply(this.printerDevice, supply);

            supply = new Supply();
            supply.Description = "Cartridge Yellow ";
            // Same steps again for yellow, with its own part numbers and capacities.
            index = _html.ToLower().IndexOf("/yellow.gif");
            index = _html.ToLower().IndexOf("<td>", index) + 4;
            length = _html.ToLower().IndexOf("</td>", index);
            supply.Description += _html.Substring(index, length - index);
            supply.ClientControlID = "/index.htm?cat=info&page=printerInfo/yellow.gif";
            index = supply.Description.ToLower().IndexOf("(") + 1;
            length = supply.Description.ToLower().IndexOf(")");
            supply.PartNumber = supply.Description.Substring(index, length - index);
            supply.Type = SupplyType.Toner;
            supply.ColorantValue = "Yellow";
            if (supply.PartNumber.ToLower() == "c9388a")
                supply.MaxCapacity = 620;
            else if (supply.PartNumber.ToLower() == "c9388an")
                supply.MaxCapacity = 860;
            else if (supply.PartNumber.ToLower() == "c9393an")
                supply.MaxCapacity = 1540;
            else if (supply.PartNumber.ToLower().IndexOf("xl") > -1)
                supply.MaxCapacity = 1200;
            else
                supply.MaxCapacity = -2;
            supply.Level = -3;
            index = _html.ToLower().IndexOf("var yellowink");
            index = _html.ToLower().IndexOf("=", index) + 1;
            length = _html.ToLower().IndexOf(";", index);
            percentage = _html.Substring(index, length - index).Replace(" ", "");
            supply.StatusRemain = Convert.ToInt32(percentage);
            Statistic.AddSupply(this.printerDevice, supply);

            supply = new Supply();
            supply.Description = "Cartridge Black ";
            // Black follows the same steps but maps its part numbers to its own capacities,
            // including a larger value for xl parts.
            index = _html.ToLower().IndexOf("/black.gif");
            index = _html.ToLower().IndexOf("<td>", index) + 4;
            length = _html.ToLower().IndexOf("</td>", index);
            supply.Description += _html.Substring(index, length - index);
            supply.ClientControlID = "/index.htm?cat=info&page=printerInfo/black.gif";
            index = supply.Description.ToLower().IndexOf("(") + 1;
            length = supply.Description.ToLower().IndexOf(")");
            supply.PartNumber = supply.Description.Substring(index, length - index);
            supply.Type = SupplyType.Toner;
            supply.ColorantValue = "Black";
            if (supply.PartNumber.ToLower() == "c9385a")
                supply.MaxCapacity = 820;
            else if (supply.PartNumber.ToLower() == "c9385an")
                supply.MaxCapacity = 850;
            else if (supply.PartNumber.ToLower() == "c9396an")
                supply.MaxCapacity = 2450;
            else if (supply.PartNumber.ToLower().IndexOf("xl") > -1)
                supply.MaxCapacity = 2350;
            else
                supply.MaxCapacity = -2;
            supply.Level = -3;
            index = _html.ToLower().IndexOf("var blackink");
            index = _html.ToLower().IndexOf("=", index) + 1;
            length = _html.ToLower().IndexOf(";", index);
            percentage = _html.Substring(index, length - index).Replace(" ", "");
            supply.StatusRemain = Convert.ToInt32(percentage);

            Statistic.AddSupply(this.printerDevice, supply);
        }

        /// <summary>
        /// Capability flags are fixed for this model rather than read from the device: copier and
        /// colour true, fax, duplex and scan false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        private void LoadHTML()
        {
            // Builds an HTTP/1.1 GET for the printer-info page by hand, header by header; the Host
            // header carries the resolved IP address.
            Byte[] line1 = Encoding.UTF8.GetBytes("GET /index.htm?cat=info&page=printerInfo HTTP/1.1");
            Byte[] line2 = Encoding.UTF8.GetBytes("Accept: image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*");
            Byte[] line3 = Encoding.UTF8.GetBytes("Accept-Language: pt-br");
            Byte[] line4 = Encoding.UTF8.GetBytes("Accept-Encoding: identity");
            Byte[] line5 = Encoding.UTF8.GetBytes("User-Agent: Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; InfoPath.1)");
            Byte[] host = Encoding.UTF8.GetBytes("Host: " + this.printerDevice.IpAddressResolved);
            Byte[] line7 = Encoding.UTF8.GetBytes("Connection: Keep-Alive");

            List<Byte> packet = new List<byte>();
            foreach (byte b in line1)
                packet.Add(b);
            // Each header line ends with CR (13) and LF (10).
            packet.Add(13);
            packet.Add(10);
            foreach (byte b in line2)
                packet.Add(b);
            packet.Add(13);
            packet.Add(10);
            foreach (byte b in line3)
                packet.Add(b);
            packet.Add(13);
            packet.Add(10);
            foreach (byte b in line4)
                packet.Add(b);
            packet.Add(13);
            packet.Add(10);
            foreach (byte b in host)
                packet.Add(b);
            packet.Add(13);
            packet.Add(10);
            foreach (byte b in line7)
                packet.Add(b);
            packet.Add(13);
            packet.Add(10);
            // The extra CR LF makes the blank line that ends the header block; without it the
            // server would keep waiting for more headers.
            packet.Add(13);
            packet.Add(10);

            // Plain HTTP on port 80; the returned string keeps the status line and headers, which
            // the loaders search past.
            _html = this.SendPacket(packet.ToArray(), this.printerDevice.IpAddressResolved, 80);
        }

        private string SendPacket(byte[] packet, string ipAddressDestination, int port)
        {
            // Opens an IPv4 TCP socket and sets the IP don't-fragment flag on its outgoing
            // packets.
            _socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            _socket.DontFragment = true;

            // IPAddress.Parse runs outside any try block, so a host name or malformed address
            // throws FormatException directly instead of SocketErrorException.
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ipAddressDestination), port);

            try
            {
                _socket.Connect(ipAddressDestination, port);
            }
            catch (Exception ex)
            {
                throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to connect to host: {ipAddressDestination}:{port}", ex);
            }

            try
            {

                _socket.SendTo(packet, SocketFlags.None, endPoint);
                // The five-second receive timeout is set before the first ReceiveFrom, so a silent
                // peer makes that call throw instead of blocking.
                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 5000);
            }
            catch (Exception ex)
            {
                throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to send to host: {ipAddressDestination}:{port}", ex);
            }

            EndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, 0);

            string html = string.Empty;

            // Reads chunks of up to 10000 bytes, appending each decoded chunk to html until a stop
            // condition is met.
            while (true)
            {
                try
                {
                    byte[] responseData = new byte[10000];
                    int bytes = _socket.ReceiveFrom(responseData, ref ipEndPoint); //Recebe a sequencia de bytes

                    html += Encoding.UTF8.GetString(responseData, 0, bytes);          //Converte os bytes para a tabulação correta UTF8

                    // The buffer is new and zero-filled on each pass. A read of 0 bytes, which
                    // happens when the peer closes the connection, leaves the first byte zero and
                    // ends the loop. A chunk whose first byte is NUL also ends it.
                    if (responseData[0] == 0x00)
                        break;

                }
                catch (Exception ex)
                {
                    // A failed read, such as the receive timeout on a keep-alive connection,
                    // counts as the end of the page once more than 1500 characters have arrived;
                    // with fewer, the error is wrapped and thrown.
                    if (html != null && html.Length > 1500)
                        break;

                    throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to receive package to host: {ipAddressDestination}:{port}", ex);
                }
            }

            try
            {
                _socket.Close();                                                            //Realiza o "close connection" no socket daquela porta
            }
            catch (Exception ex)
            {
                throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to disconnect to host: {ipAddressDestination}:{port}", ex);
            }

            return html;
        }
    }

}
