/*
 * Collects the page count and the ink levels for one printer by fetching its status page once over
 * a raw TCP socket and then searching that text. The constructor calls LoadHTML, which builds the
 * HTTP request bytes and hands them to SendPacket. The response is stored in _html, the only state
 * the two loaders share. LoadCountersList and LoadSuppliesList only read _html and never fetch
 * again, so their results reflect the page as it was when the object was built. Found values go to
 * Statistic.AddCounter and Statistic.AddSupply for the printer passed in.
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

    /// <summary>
    /// Statistics for this model, where the page count and the cartridges are both parsed from the
    /// status web page fetched in the constructor, with no SNMP query.
    /// </summary>
    public class HPOfficeJetProL7680 : HPStatistics
    {
        /// <summary>
        /// Set once in the constructor to the whole raw response, status line and headers included.
        /// Both loaders read it and neither changes it.
        /// </summary>
        private string _html;
        /// <summary>
        /// Each SendPacket call assigns a new socket here.
        /// </summary>
        private Socket _socket;

        public HPOfficeJetProL7680(PrinterDevice printerDevice)
        {
            // printerDevice must be set before LoadHTML, because the Host header and the connect
            // address both come from printerDevice.IpAddressResolved.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");

            // The constructor does network I/O and throws SocketErrorException if the printer is
            // unreachable or sends too little data.
            LoadHTML();
        }

        /// <summary>
        /// Counts come only from the web page. A response under 50 characters adds no counter at
        /// all.
        /// </summary>
        public override void LoadCountersList()
        {
            // WEB Loader
            if (_html.Length < 50)
                return;

            // The interpolated value is the whole response text, so this debug line can be large.
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_html}");

            // Expects a "tabledevicedetails" section and has no fallback marker. If it is missing,
            // index stays -1 and Substring throws.
            int index = _html.ToLower().IndexOf("tabledevicedetails");
            // The slice is cut at the first closing table tag after the marker, so the label
            // search is confined to that one table. For example, a marker at 1200 and the tag at
            // 3400 give a 2200 character strInfo.
            int length = _html.ToLower().IndexOf("</table>", index);

            string strInfo = _html.Substring(index, length - index);

            // The label is matched in Portuguese, English or Spanish, in that order.
            index = strInfo.ToLower().IndexOf("contagem total ");
            if (index == -1)
            {
                index = strInfo.ToLower().IndexOf("total page count");
                if (index == -1)
                {
                    index = strInfo.ToLower().IndexOf("recuento total de");
                }
            }

            // If none of the three labels is in the table, the method adds no counter and raises
            // no exception.
            if (index == -1)
                return;

            // The 4 skips past the "<td>" tag, and the count is read from the cell after the
            // label.
            index = strInfo.ToLower().IndexOf("<td>", index) + 4;
            // length is an absolute index in strInfo, so the cell width is length - index. For
            // example, "<td>" at 500 gives index 504, and "</td>" at 510 gives 6 characters.
            length = strInfo.ToLower().IndexOf("</td>", index);

            // CR, LF and spaces are all stripped, so a cell of " 12 345\r\n" becomes "12345".
            string strPagesCount = strInfo.Substring(index, length - index).Replace("\r", "").Replace("\n", "").Replace(" ", "");
            // The counter is created whether or not parsing works, but it is added only when
            // TryParse succeeds.
            Counter counter = new Counter(CounterType.Total);
            // TryParse means a value that is not numeric adds no counter instead of throwing.
            if (int.TryParse(strPagesCount, out int pagesCount))
            {
                counter.Total = pagesCount;
                Statistic.AddCounter(this.printerDevice, counter);
            }
        }

        /// <summary>
        /// Same layout as the other web-page model. The cartridges are read in the order cyan,
        /// magenta, yellow, black, and each one needs its gif marker, a parenthesised part number
        /// and an ink script variable.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // A response under 50 characters adds no supplies. Otherwise all four cartridges are
            // expected, and a missing marker makes IndexOf start at -1 and throw, which leaves the
            // colours added earlier in place.
            if (_html != null && _html.Length < 50)
                return;

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {_html}");

            Supply supply = new Supply();

            supply.Description = "Cartridge Cyan ";
            // The first "<td>" after the gif name holds the cartridge text. For example, a cell
            // "Ink (c9386a)" gives the Description "Cartridge Cyan Ink (c9386a)".
            int index = _html.ToLower().IndexOf("/cyan.gif");
            index = _html.ToLower().IndexOf("<td>", index) + 4;
            int length = _html.ToLower().IndexOf("</td>", index);
            supply.Description += _html.Substring(index, length - index);
            // ClientControlID is a fixed string for each colour and is not read from the page.
            supply.ClientControlID = "/index.htm?cat=info&page=printerInfo/cyan.gif";
            // PartNumber is the text between the first "(" and the first ")". In "Cartridge Cyan
            // Ink (c9386a)" the "(" is at 19, which gives 20, and the ")" is at 26, so the 6
            // characters "c9386a" are taken. With no parentheses the length is negative and
            // Substring throws.
            index = supply.Description.ToLower().IndexOf("(") + 1;
            length = supply.Description.ToLower().IndexOf(")");
            supply.PartNumber = supply.Description.Substring(index, length - index);
            supply.Type = SupplyType.Toner;
            supply.ColorantValue = "Cyan";
            // Capacity is looked up by part number without regard to case. Any "xl" part gets the
            // generic value, and unknown parts get -3 in this model.
            if (supply.PartNumber.ToLower() == "c9386a")
                supply.MaxCapacity = 620;
            else if (supply.PartNumber.ToLower() == "c9386an")
                supply.MaxCapacity = 860;
            else if (supply.PartNumber.ToLower() == "c9391an")
                supply.MaxCapacity = 1700;
            else if (supply.PartNumber.ToLower().IndexOf("xl") > -1)
                supply.MaxCapacity = 1200;
            else
                supply.MaxCapacity = -3;
            // In this class Level never carries a reading. It is -3 for each cartridge.
            supply.Level = -3;
            // The percentage is the text between "=" and ";" of the script variable, with spaces
            // removed, and Convert.ToInt32 throws if it is not numeric.
            index = _html.ToLower().IndexOf("var cyanink");
            // The searches run on lowercase copies so that "var cyanInk" matches "var cyanink",
            // and the offsets found are then applied to the original _html.
            index = _html.ToLower().IndexOf("=", index) + 1;
            // The ";" search starts after the "=", so "var cyanInk = 45;" yields " 45" before the
            // spaces are removed.
            length = _html.ToLower().IndexOf(";", index);
            string percentage = _html.Substring(index, length - index).Replace(" ", "");
            // No range check is made, so any integer, such as 120, is stored as it is.
            supply.StatusRemain = Convert.ToInt32(percentage);
            // Each supply is added as soon as it is complete, before the next colour is parsed.
            Statistic.AddSupply(this.printerDevice, supply);

            // Each colour gets a new Supply object, so later assignments do not touch one that is
            // already added.
            supply = new Supply();
            supply.Description = "Cartridge Magenta ";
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
            // The matching order is the same as for cyan, with the magenta part numbers. The "xl"
            // fallback is still 1200.
            if (supply.PartNumber.ToLower() == "c9387a")
                supply.MaxCapacity = 620;
            else if (supply.PartNumber.ToLower() == "c9387an")
                supply.MaxCapacity = 860;
            else if (supply.PartNumber.ToLower() == "c9392an")
                supply.MaxCapacity = 1980;
            else if (supply.PartNumber.ToLower().IndexOf("xl") > -1)
                supply.MaxCapacity = 1200;
            else
                supply.MaxCapacity = -3;
            supply.Level = -3;
            index = _html.ToLower().IndexOf("var magentaink");
            index = _html.ToLower().IndexOf("=", index) + 1;
            length = _html.ToLower().IndexOf(";", index);
            percentage = _html.Substring(index, length - index).Replace(" ", "");
            supply.StatusRemain = Convert.ToInt32(percentage);
            Statistic.AddSupply(this.printerDevice, supply);

            supply = new Supply();
            supply.Description = "Cartridge Yellow ";
            // Each colour searches from the start of _html, so the order of the four blocks on the
            // page does not matter.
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
                supply.MaxCapacity = -3;
            supply.Level = -3;
            index = _html.ToLower().IndexOf("var yellowink");
            index = _html.ToLower().IndexOf("=", index) + 1;
            length = _html.ToLower().IndexOf(";", index);
            percentage = _html.Substring(index, length - index).Replace(" ", "");
            supply.StatusRemain = Convert.ToInt32(percentage);
            Statistic.AddSupply(this.printerDevice, supply);

            supply = new Supply();
            supply.Description = "Cartridge Black ";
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
            // Black uses its own capacity values, and its "xl" fallback is 2350 instead of 1200.
            if (supply.PartNumber.ToLower() == "c9385a")
                supply.MaxCapacity = 820;
            else if (supply.PartNumber.ToLower() == "c9385an")
                supply.MaxCapacity = 850;
            else if (supply.PartNumber.ToLower() == "c9396an")
                supply.MaxCapacity = 2450;
            else if (supply.PartNumber.ToLower().IndexOf("xl") > -1)
                supply.MaxCapacity = 2350;
            else
                supply.MaxCapacity = -3;
            supply.Level = -3;
            index = _html.ToLower().IndexOf("var blackink");
            index = _html.ToLower().IndexOf("=", index) + 1;
            length = _html.ToLower().IndexOf(";", index);
            percentage = _html.Substring(index, length - index).Replace(" ", "");
            supply.StatusRemain = Convert.ToInt32(percentage);

            Statistic.AddSupply(this.printerDevice, supply);
        }

        private void LoadHTML()
        {
            // Raw HTTP/1.1 request with headers separated by CR LF, and a blank line ends the
            // request. The User-Agent in line5 is never sent.
            Byte[] line1 = Encoding.UTF8.GetBytes("GET /index.htm?cat=info&page=printerInfo HTTP/1.1");
            Byte[] line2 = Encoding.UTF8.GetBytes("Accept: image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*");
            Byte[] line3 = Encoding.UTF8.GetBytes("Accept-Language: pt-br");
            Byte[] line4 = Encoding.UTF8.GetBytes("Accept-Encoding: identity");
            Byte[] line5 = Encoding.UTF8.GetBytes("User-Agent: Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; InfoPath.1)");
            // The Host header carries the same address that SendPacket later connects to.
            Byte[] host = Encoding.UTF8.GetBytes("Host: " + this.printerDevice.IpAddressResolved);
            // With Keep-Alive the printer may hold the connection open after sending the page, so
            // the read loop in SendPacket usually ends through its receive timeout.
            Byte[] line7 = Encoding.UTF8.GetBytes("Connection: Keep-Alive");

            List<Byte> packet = new List<byte>();
            foreach (byte b in line1)
                packet.Add(b);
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
            // The last CR LF pair makes the empty line after the final header. Without it the
            // printer would keep waiting for more headers.
            packet.Add(13);
            packet.Add(10);
            packet.Add(13);
            packet.Add(10);

            // Port 80 is fixed. The returned string is stored whole and is the only input to both
            // loaders.
            _html = this.SendPacket(packet.ToArray(), this.printerDevice.IpAddressResolved, 80);
        }
        /// <summary>
        /// Reads until a chunk starts with a zero byte or a timeout occurs after more than 1500
        /// characters have arrived. A shorter response ends in SocketErrorException.
        /// </summary>
        private string SendPacket(byte[] packet, string ipAddressDestination, int port)
        {
            // AddressFamily.InterNetwork limits this socket to IPv4 targets.
            _socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            _socket.DontFragment = true;

            // endPoint is built before the try blocks, so a string that IPAddress.Parse rejects
            // throws FormatException here instead of SocketErrorException.
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ipAddressDestination), port);

            try
            {
                _socket.Connect(ipAddressDestination, port);
            }
            catch (Exception ex)
            {
                // Connect failures are rethrown as SocketErrorException, with the original
                // exception kept as the inner one.
                throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to connect to host: {ipAddressDestination}:{port}", ex);
            }

            try
            {

                _socket.SendTo(packet, SocketFlags.None, endPoint);
                // This model uses a 1 second receive timeout.
                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
            }
            catch (Exception ex)
            {
                throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to send to host: {ipAddressDestination}:{port}", ex);
            }

            // ipEndPoint is only the ref argument that ReceiveFrom requires, and its value is not
            // used afterwards.
            EndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, 0);

            string html = string.Empty;

            while (true)
            {
                try
                {
                    // A new zeroed 10000 byte buffer is allocated for each read, and only the
                    // first bytes count are decoded.
                    byte[] responseData = new byte[10000];
                    int bytes = _socket.ReceiveFrom(responseData, ref ipEndPoint); //Recebe a sequencia de bytes

                    html += Encoding.UTF8.GetString(responseData, 0, bytes);          //Converte os bytes para a tabulação correta UTF8

                    // When the printer closes the connection, ReceiveFrom returns 0 and writes
                    // nothing into the fresh buffer, so byte 0 is still zero and the loop ends.
                    if (responseData[0] == 0x00)
                        break;

                }
                catch (Exception ex)
                {
                    // html starts empty, so it is never null here. With the 1 second timeout, 1600
                    // characters followed by a timeout return normally, while 1400 characters
                    // followed by a timeout throw.
                    if (html != null && html.Length > 1500)
                        break;

                    throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to receive package to host: {ipAddressDestination}:{port}", ex);
                }
            }

            try
            {
                // Close is reached only when the read loop ended normally.
                _socket.Close();                                                            //Realiza o "close connection" no socket daquela porta
            }
            catch (Exception ex)
            {
                throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to disconnect to host: {ipAddressDestination}:{port}", ex);
            }

            // The returned text still includes the status line and the headers. Callers check only
            // its length before searching it.
            return html;

        }
    }
}
