/*
 * Queries a printer over UDP port 9300 by sending fixed request packets and reassembling replies
 * that may span several datagrams. Model name, serial numbers, supply serials, firmware, module
 * presence, colour capability and supply percentages are then pulled from the raw bytes by fixed
 * offsets or by searching for marker sequences. SendPacket is the single transport, and it
 * acknowledges each datagram from a separate thread using the shared _reponsePacket buffer. Load
 * runs the requests one after another and fills the private fields. FirmwareVersion and
 * SuppliesSerialNumbers stay null until Load or LoadSuppliesSerialNumber sets them.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading;
using System.IO;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics;

namespace dalvaLin.PrintersMonitor.Business
{
    public class NpapHelper
    {
        /// <summary>
        /// Holds either the resolved address or the raw input. SendPacket passes it to
        /// IPAddress.Parse outside any try, so an unresolvable host name throws to the caller
        /// there.
        /// </summary>
        private string _ip;
        /// <summary>
        /// Acknowledgement template. Bytes 0–3 are fixed in the constructor, and bytes 4–5 are
        /// overwritten from every datagram received.
        /// </summary>
        private byte[] _reponsePacket;

        private string _manufacturerName;
        private string _modelName;
        private string _serialNumber;
        private List<string> _suppliesSerialNumbers;
        private string _firmwareVersion;
        private bool _nmfModuleIsInstalled;
        private bool _isColor;

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
        }

        public List<string> SuppliesSerialNumbers
        {
            get { return _suppliesSerialNumbers; }
        }

        public NpapHelper(string ip)
        {
            try
            {
                _ip = Statistic.ResolveDNS(ip);
            }
            catch
            {
                // A failed DNS lookup is swallowed here, and the original string is kept as the
                // target.
                _ip = ip;
            }

            //Configurando packet de resposta
            _reponsePacket = new byte[6];
            // Bytes 4 and 5 stay zero until SendPacket copies them from the first received
            // datagram.
            _reponsePacket[0] = 0x01;
            _reponsePacket[1] = 0x03;
            _reponsePacket[2] = 0x40;
            _reponsePacket[3] = 0x31;
        }

        public void Load()
        {
            // The public overload never writes supply packets to disk.
            Load(false);
        }

        #region Get
        public List<int> GetAllSuppliesStatus()
        {
            List<int> percents = new List<int>();

            List<byte> response = new List<byte>(SendPacket(CMDAllSuppliesInformation_02()));

            int posi = 0;

            // posi is overwritten on every 0xFF byte, so the last one before the final byte wins.
            // With no 0xFF, posi stays 0 and records start at index 2.
            for (int i = 0; i < response.Count - 1; i++)
            {
                if (response[i] == 255)
                {
                    posi = i;
                }
            }

            // Each record is 14 bytes (i += 13 plus i++): an id, one byte, a four-byte divisor and
            // a four-byte current value. A record cut short makes GetRange throw
            // ArgumentException.
            for (int i = posi + 2; i < response.Count - 1; i += 13, i++)
            {
                byte suppliesId = response[i];
                byte unknown1 = response[i + 1];
                byte[] status = response.GetRange(i + 2, 4).ToArray();
                byte[] currentStatus = response.GetRange(i + 6, 4).ToArray();
                percents.Add(this.GetPercentStatus(status, currentStatus));
            }

            return percents;
        }

        private int GetPercentStatus(byte[] status, byte[] currentStatus)
        {
            int statusValue = GetIntValue(status);
            // Integer arithmetic: a divisor of 500 and a current value of 250 give 250*100/500 =
            // 50. A zero divisor throws DivideByZeroException.
            return GetIntValue(currentStatus) * 100 / statusValue;
        }

        /// <summary>
        /// Reads four bytes big-endian, so 00 00 01 F4 gives 500. Arrays of any other length yield
        /// 0, and values of 2^31 or more make Convert.ToInt32 throw OverflowException.
        /// </summary>
        private int GetIntValue(byte[] value)
        {
            double valuetmp = 0;

            if (value.Length == 4)
            {
                valuetmp = Convert.ToDouble(value[0]) * (Math.Pow(256, 3));
                valuetmp = valuetmp + (Convert.ToDouble(value[1]) * (Math.Pow(256, 2)));
                valuetmp = valuetmp + (Convert.ToDouble(value[2]) * (Math.Pow(256, 1)));
                valuetmp = valuetmp + (Convert.ToDouble(value[3]) * (Math.Pow(256, 0)));
            }

            return Convert.ToInt32(valuetmp);
        }

        private void Load(bool writeSuppliesPacketsInDisk)
        {
            // One supply-information reply feeds the model name, the supply serials and the serial
            // number. The remaining getters send their own requests, and any exception they let
            // through aborts Load with only the earlier fields set.
            byte[] response = SendPacket(CMDSupplyInformation());

            this._modelName = GetModelName(response);

            // The manufacturer is the first space-separated word of the model name. It is left
            // unchanged when the name is empty or starts with a space.
            string[] manufacturer = this._modelName.Split(' ');

            if (manufacturer.Length > 0 && manufacturer[0].Length > 0)
            {
                this._manufacturerName = manufacturer[0];
            }

            this._suppliesSerialNumbers = GetSerialNumbersFromSupplies(response, writeSuppliesPacketsInDisk);
            this._serialNumber = GetSerialNumber(response);
            this._nmfModuleIsInstalled = GetMFModuleIsInstalled();
            this._firmwareVersion = GetFirmwareVersion();
            this._isColor = GetIsColored();
        }

        public void LoadSuppliesSerialNumber()
        {
            try
            {
                byte[] response = SendPacket(CMDSupplyInformation());
                this._suppliesSerialNumbers = GetSerialNumbersFromSupplies(response, false);
            }
            catch { }
        }

        private string GetModelName(byte[] receivedPacket)
        {
            string modelName = "";

            try
            {
                for (int i = 0; i < receivedPacket.Length; i++)
                {
                    // Looks for the marker 00 03 02; the length sits at i+4 and the text starts at
                    // i+5. Running past the end throws, which the outer catch turns into an empty
                    // name.
                    if (receivedPacket[i] == 0x00 && receivedPacket[i + 1] == 0x03 && receivedPacket[i + 2] == 0x02)
                    {
                        int qty = Convert.ToInt32(receivedPacket[i + 4]);
                        modelName = System.Text.Encoding.ASCII.GetString(receivedPacket, i + 5, qty);
                        modelName = modelName.Replace("\0", "");
                        break;
                    }
                }
            }
            catch { }

            // When the name does not contain the literal checked here, case-insensitively, a
            // device-characteristics request is sent instead. That reply is read with the length
            // at offset 51 and the text from 52, without a try, so its errors propagate.
            if (modelName.ToLower().IndexOf("lexmark", StringComparison.Ordinal) == -1)
            {
                receivedPacket = SendPacket(CMDRequestDeviceCaracteristics());
                int modelLen = receivedPacket[51];
                modelName = System.Text.Encoding.ASCII.GetString(receivedPacket, 52, modelLen);
                modelName = modelName.Replace("\0", "");
            }

            return modelName;
        }

        private string GetSerialNumber(byte[] receivedPacket)
        {
            string serialNumber = "";

            try
            {
                // First attempt: the length byte is at 91 and the text starts at 92 in the
                // supply-information reply.
                int serialLen = receivedPacket[91];
                serialNumber = System.Text.Encoding.ASCII.GetString(receivedPacket, 92, serialLen);
                serialNumber = serialNumber.Replace("\0", "");
            }
            catch { }

            // Falls back when the trimmed serial is empty or longer than 13 characters.
            if (serialNumber.Trim().Length == 0 || serialNumber.Trim().Length > 13)//Lexmark versão média/Antiga
            {
                receivedPacket = SendPacket(CMDRequestDeviceCaracteristics());

                // The characteristics reply chains length-prefixed fields: model, firmware,
                // serial. With modelLen 10 and firmwareLen 8, the firmware length is at 62, the
                // serial length at 71, and the serial text starts at 72.
                int modelLen = receivedPacket[51];
                int firmwareLen = receivedPacket[modelLen + 51 + 1];
                int serialLen = receivedPacket[modelLen + 51 + 1 + firmwareLen + 1];

                serialNumber = System.Text.Encoding.ASCII.GetString(receivedPacket, modelLen + 51 + 1 + firmwareLen + 1 + 1, serialLen);
                serialNumber = serialNumber.Replace("\0", "");
            }

            return serialNumber;
        }

        private List<string> GetSerialNumbersFromSupplies(byte[] receivedPacket, bool writeSuppliesPacketsInDisk)
        {
            List<byte[]> suppliesPackets = new List<byte[]>();

            //Separating all suppliers packets
            for (int i = 0; i < receivedPacket.Length - 1; i++)
            {
                // Each segment starts at a 03 02 marker. Setting i = j below makes the outer loop
                // resume exactly at the next marker. A marker in the last two bytes produces no
                // segment.
                if (receivedPacket[i] == 0x03 && receivedPacket[i + 1] == 0x02)
                {
                    List<byte> tmpPacket = new List<byte>();

                    for (int j = i; j < receivedPacket.Length - 2; j++)
                    {
                        tmpPacket.Add(receivedPacket[j]);

                        // Triggers only at j = Length-3, so the final segment closes there and
                        // leaves out the packet's last two bytes.
                        if (receivedPacket.Length < j + 4)
                        {
                            suppliesPackets.Add(tmpPacket.ToArray());
                            i = j;
                            break;
                        }

                        // Each segment stops just before the next marker, so markers are never
                        // shared between segments.
                        if (receivedPacket[j + 1] == 0x03 && receivedPacket[j + 2] == 0x02)
                        {
                            suppliesPackets.Add(tmpPacket.ToArray());
                            i = j;
                            break;
                        }
                    }
                }
            }

            //Saving packet's in file
            if (writeSuppliesPacketsInDisk)
            {
                for (int i = 0; i < suppliesPackets.Count; i++)
                {
                    try
                    {
                        StreamWriter sw = new StreamWriter(Path.Combine(dalvaLin.PrinterDataCollector.Domain.Commons.Paths.SettingsFolder, $"suppliesSerial-{i}-.pck"), false);
                        sw.Write(Encoding.Default.GetString(suppliesPackets[i]));
                        sw.Close();
                    }
                    catch { }
                }

                try
                {
                    File.WriteAllBytes(Path.Combine(dalvaLin.PrinterDataCollector.Domain.Commons.Paths.SettingsFolder, "FullPacketSupplies.pck"), receivedPacket);
                }
                catch { }
            }

            //Extract serial numbers from packets
            List<string> serialNumbers = new List<string>();

            // Yields one entry per segment, except for segments where the byte sequence named in
            // the comment below comes first; those add nothing. As a result, the list can be
            // shorter than the number of segments.
            for (int i = 0; i < suppliesPackets.Count; i++)
            {
                string serialNumber = "";
                bool isNotPacketRecognized = false;

                // Stopping at Length-7 keeps j+6 in range for the seven-byte comparison.
                for (int j = 0; j < suppliesPackets[i].Length - 6; j++)
                {
                    //   L E X M A R K
                    if (suppliesPackets[i][j] == 0x4C &&
                        suppliesPackets[i][j + 1] == 0x65 &&
                        suppliesPackets[i][j + 2] == 0x78 &&
                        suppliesPackets[i][j + 3] == 0x6D &&
                        suppliesPackets[i][j + 4] == 0x61 &&
                        suppliesPackets[i][j + 5] == 0x72 &&
                        suppliesPackets[i][j + 6] == 0x6B)
                    {
                        isNotPacketRecognized = true;
                        break;
                    }

                    if (suppliesPackets[i][j] == 0x05 && suppliesPackets[i][j + 1] == 0x02)
                    {
                        // A 05 02 marker is followed by a 16-bit big-endian length, then the ASCII
                        // serial. Length bytes 00 0C read 12 characters from j+4.
                        int serialNumberIndexLenght = (int)suppliesPackets[i][j + 2] * 256;

                        serialNumberIndexLenght += (int)suppliesPackets[i][j + 3];
                        serialNumber = System.Text.Encoding.ASCII.GetString(suppliesPackets[i], j + 4, serialNumberIndexLenght);

                        serialNumbers.Add(serialNumber);

                        isNotPacketRecognized = true;
                        break;
                    }
                }

                if (!isNotPacketRecognized)
                {
                    // Segments that match neither pattern still add an empty string, which keeps
                    // later positions aligned with their segments.
                    serialNumbers.Add("");
                }
            }

            return serialNumbers;
        }

        /// <summary>
        /// Sends the old-series request and searches for either of two byte markers. If neither is
        /// found, it sends the new-series request and searches for a third. The first match returns
        /// true.
        /// </summary>
        private bool GetMFModuleIsInstalled()
        {
            byte[] response = SendPacket(CMDGetModuleNMFIsInstalledOldSeries());

            for (int i = 0; i < response.Length; i++)
            {
                if (response[i] == 0x4D && response[i + 1] == 0x46 && response[i + 2] == 0x50)
                {
                    return true;
                }
            }

            for (int i = 0; i < response.Length - 3; i++)
            {
                if (response[i] == 0x53 && response[i + 1] == 0x43 && response[i + 2] == 0x53 && response[i + 3] == 0x49)
                {
                    return true;
                }
            }

            response = SendPacket(CMDGetModuleNMFIsInstalledNewSeries());

            for (int i = 0; i < response.Length; i++)
            {
                if (response[i] == 0x6D && response[i + 1] == 0x66 && response[i + 2] == 0x02)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Byte 22 of the characteristics reply decides the result: zero means false. Any other
        /// value, or any exception such as a reply that is too short, gives true.
        /// </summary>
        private bool GetIsColored()
        {
            try
            {
                byte[] response = SendPacket(CMDRequestDeviceCaracteristics());

                if (response[22] == 0)
                {
                    return false;
                }
            }
            catch
            {
                return true;
            }

            return true;
        }

        private string GetFirmwareVersion()
        {
            byte[] response = SendPacket(CMDRequestDeviceCaracteristics());

            try
            {
                int modelLen = response[51];
                // The firmware text starts right after its length byte, at modelLen + 53, matching
                // the layout used in GetSerialNumber.
                int firmwareLen = response[modelLen + 51 + 1];

                return System.Text.Encoding.ASCII.GetString(response, modelLen + 51 + 2, firmwareLen).Replace("\0", "");
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        #region Toner
        /// <summary>
        /// Métodos para obtenção do status do toner Lexmark série 630
        /// </summary>
        public int GetSupplyStatusT630()
        {
            byte[] response = SendPacket(CMDGetSupplyStatusT630());

            try
            {
                // response[19] is a length that shifts the positions that follow. With
                // response[19] = 5, the divisor is at 46 and the value at 47, so 30 of 60 gives
                // 50.
                int max = response[20 + response[19] + 21];
                int value = response[20 + response[19] + 22];

                int percent = Convert.ToInt32(value * 100 / max);

                // -999 signals failure both for results outside 0–100 and, through the catch, for
                // short replies or a zero divisor.
                if (percent > 100 || percent < 0)
                {
                    return -999;
                }

                return percent;
            }
            catch
            {
                return -999;
            }
        }
        #endregion

        #endregion

        #region Funções auxiliares
        private byte[] SendPacket(byte[] packet)
        {
            // Each call uses a new socket bound to an ephemeral port with a three-second receive
            // timeout. The timeout is what ends the loop when the printer stops sending.
            Socket socket = new(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.DontFragment = true;
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 3000);

            IPEndPoint ipep = new(IPAddress.Any, 0);
            EndPoint tmpRemote = ipep;
            socket.Bind(ipep);

            IPEndPoint ip = new(IPAddress.Parse(this._ip), 9300);
            socket.SendTo(packet, packet.Length, SocketFlags.None, ip);

            byte[] receive = new byte[1024];
            List<byte> response = new();
            bool firstPAcket = true;
            byte[] retorno;

            while (true)
            {
                int receiveCount;

                try
                {
                    receiveCount = socket.ReceiveFrom(receive, ref tmpRemote);
                    // The acknowledgement echoes bytes 4–5 of the datagram just received. It is
                    // sent from a new thread so that receiving continues without waiting.
                    this._reponsePacket[4] = receive[4];
                    this._reponsePacket[5] = receive[5];

                    Thread sendThread = new(new ThreadStart(this.SendResponse));
                    sendThread.Start();

                    // Takes bit 0x20 of byte 15; the round trip through hex leaves the value
                    // unchanged. For 0x20 the binary string is "00100000" and index 2 is '1', so
                    // more data follows. For 0x00 the character is '0' and the loop finishes.
                    char finished_str = Convert.ToString(Convert.ToInt32(Convert.ToString(receive[15], 16), 16), 2).PadLeft(8, '0')[2];
                    int finished_int = int.Parse(finished_str.ToString());

                    if (firstPAcket)
                    {
                        firstPAcket = false;

                        for (int i = 0; i < receiveCount; i++)
                        {
                            response.Add(receive[i]);
                        }
                    }
                    else
                    {
                        // Later datagrams drop their first 17 bytes, so only the first header
                        // stays in the reassembled reply. Parsers' fixed offsets count from that
                        // header.
                        for (int i = 17; i < receiveCount; i++)
                        {
                            response.Add(receive[i]);
                        }
                    }

                    if (finished_int == 0)
                    {
                        try
                        {
                            socket.Close();
                        }
                        catch { }

                        retorno = response.ToArray();
                        break;
                    }
                }
                catch
                {
                    try
                    {
                        socket.Close();
                    }
                    catch { }

                    retorno = response.ToArray();
                    break;
                }
            }

            return retorno;
        }

        /// <summary>
        /// Runs on its own thread for each acknowledgement. It uses a fresh socket and port rather
        /// than the receiving one, and it ignores all errors.
        /// </summary>
        private void SendResponse()
        {
            try
            {
                Socket socket = new(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket.DontFragment = true;
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 3000);

                IPEndPoint ipep = new(IPAddress.Any, 0);
                socket.Bind(ipep);

                IPEndPoint ip = new(IPAddress.Parse(this._ip), 9300);
                socket.SendTo(this._reponsePacket, this._reponsePacket.Length, SocketFlags.None, ip);

                socket.Close();
            }
            catch { }
        }

        #region Packets
        /// <summary>
        /// Each builder returns a new array. Bytes 0, 2 and 3 match the acknowledgement template,
        /// and byte 1 differs (0x00 here, 0x03 there).
        /// </summary>
        private static byte[] CMDGetModuleNMFIsInstalledOldSeries()
        {
            //Configurando packet a ser enviado
            byte[] sendPacket = new byte[16];

            sendPacket[0] = 0x01;
            sendPacket[1] = 0x00;
            sendPacket[2] = 0x40;
            sendPacket[3] = 0x31;
            sendPacket[4] = 0x00;
            sendPacket[5] = 0x00;
            sendPacket[6] = 0x00;
            sendPacket[7] = 0x00;
            sendPacket[8] = 0xA5;
            sendPacket[9] = 0x00;
            sendPacket[10] = 0x05;
            sendPacket[11] = 0x50;
            sendPacket[12] = 0xE0;
            sendPacket[13] = 0x21;
            sendPacket[14] = 0x01;
            sendPacket[15] = 0x82;

            return sendPacket;
        }

        private static byte[] CMDGetModuleNMFIsInstalledNewSeries()
        {
            //Configurando packet a ser enviado
            byte[] sendPacket = new byte[17];

            sendPacket[0] = 0x01;
            sendPacket[1] = 0x00;
            sendPacket[2] = 0x40;
            sendPacket[3] = 0x31;
            sendPacket[4] = 0x00;
            sendPacket[5] = 0x00;
            sendPacket[6] = 0x00;
            sendPacket[7] = 0x00;
            sendPacket[8] = 0xA5;
            sendPacket[9] = 0x00;
            sendPacket[10] = 0x06;
            sendPacket[11] = 0x50;
            sendPacket[12] = 0xE0;
            sendPacket[13] = 0xD7;
            sendPacket[14] = 0x00;
            sendPacket[15] = 0x06;
            sendPacket[16] = 0x39;

            return sendPacket;
        }

        private static byte[] CMDRequestDeviceCaracteristics()
        {
            //Configurando packet a ser enviado
            byte[] sendPacket = new byte[14];

            sendPacket[0] = 0x01;
            sendPacket[1] = 0x00;
            sendPacket[2] = 0x40;
            sendPacket[3] = 0x31;
            sendPacket[4] = 0x00;
            sendPacket[5] = 0x00;
            sendPacket[6] = 0x00;
            sendPacket[7] = 0x00;
            sendPacket[8] = 0xA5;
            sendPacket[9] = 0x00;
            sendPacket[10] = 0x03;
            sendPacket[11] = 0x50;
            sendPacket[12] = 0x01;
            sendPacket[13] = 0x00;

            return sendPacket;
        }

        /// <summary>
        /// Identical to CMDAllSuppliesInformation_02 except for the last byte, which is 0x01 here
        /// and 0x00 there.
        /// </summary>
        private static byte[] CMDGetSupplyStatusT630()
        {
            //Configurando packet a ser enviado
            byte[] sendPacket = new byte[16];

            sendPacket[0] = 0x01;
            sendPacket[1] = 0x00;
            sendPacket[2] = 0x40;
            sendPacket[3] = 0x31;
            sendPacket[4] = 0x00;
            sendPacket[5] = 0x00;
            sendPacket[6] = 0x00;
            sendPacket[7] = 0x00;
            sendPacket[8] = 0xA5;
            sendPacket[9] = 0x00;
            sendPacket[10] = 0x05;
            sendPacket[11] = 0x50;
            sendPacket[12] = 0xE0;
            sendPacket[13] = 0x07;
            sendPacket[14] = 0x02;
            sendPacket[15] = 0x01;

            return sendPacket;
        }

        private static byte[] CMDAllSuppliesInformation_02()
        {
            //Configurando packet a ser enviado
            byte[] sendPacket = new byte[16];

            sendPacket[0] = 0x01;
            sendPacket[1] = 0x00;
            sendPacket[2] = 0x40;
            sendPacket[3] = 0x31;
            sendPacket[4] = 0x00;
            sendPacket[5] = 0x00;
            sendPacket[6] = 0x00;
            sendPacket[7] = 0x00;
            sendPacket[8] = 0xA5;
            sendPacket[9] = 0x00;
            sendPacket[10] = 0x05;
            sendPacket[11] = 0x50;
            sendPacket[12] = 0xE0;
            sendPacket[13] = 0x07;
            sendPacket[14] = 0x02;
            sendPacket[15] = 0x00;

            return sendPacket;
        }

        private static byte[] CMDSupplyInformation()
        {
            //Configurando packet a ser enviado
            byte[] sendPacket = new byte[21];

            sendPacket[0] = 0x01;
            sendPacket[1] = 0x00;
            sendPacket[2] = 0x40;
            sendPacket[3] = 0x31;
            sendPacket[4] = 0x00;
            sendPacket[5] = 0x00;
            sendPacket[6] = 0x00;
            sendPacket[7] = 0x00;
            sendPacket[8] = 0xA5;
            sendPacket[9] = 0x00;
            sendPacket[10] = 0x08;
            sendPacket[11] = 0x50;
            sendPacket[12] = 0xE0;
            sendPacket[13] = 0x21;
            sendPacket[14] = 0x01;
            sendPacket[15] = 0x00;
            sendPacket[16] = 0x00;
            sendPacket[17] = 0x01;
            sendPacket[18] = 0x08;
            sendPacket[19] = 0x00;
            sendPacket[20] = 0x00;

            return sendPacket;
        }
        #endregion
        #endregion
    }
}
