/*
 * Talks to a printer over a raw TCP connection that is opened in the constructor, sending command
 * bytes and parsing one reply per call. Both query methods accept a reply only when its first byte
 * is 95, and they read bytes up to the first zero. One turns those bytes into an integer built
 * from digits, the other into a string. The connection stays open for the object's lifetime, so
 * callers end with DoDispose.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using FensaTra.SDK.Setup;
using System.Net;
using System.Net.Sockets;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Helper
{

    public class SocketHelper
    {
        private string _printerIp;
        TcpListener tcpListener;
        private BinaryWriter _binaryWriter;
        protected PrinterDevice _printerDevice;
        public PrinterDevice PrinterDevice
        {
            get { return _printerDevice; }
        }

        private System.Text.Encoding encoding
           = System.Text.Encoding.ASCII;

        private MemoryStream memoryStream = new MemoryStream();
        private Socket _clientSocket = new Socket(AddressFamily.InterNetwork,
                                                         SocketType.Stream, ProtocolType.Tcp);

        public SocketHelper(string printerIp)
        {
            _printerIp = printerIp;

            _binaryWriter = new BinaryWriter(memoryStream);

            // NoDelay sends small command packets immediately instead of holding them back for
            // coalescing.
            _clientSocket.NoDelay = true;

            // Connecting happens at once: IPAddress.Parse throws on a host name or malformed text,
            // and Connect throws if port 9100 cannot be reached, so construction itself can fail.
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(printerIp), 9100);
            _clientSocket.Connect(endPoint);
        }

        public int GetCounterValues(byte[] command)
        {
            List<int> intValues = new List<int>();
            int result = 0;
            try
            {
                _clientSocket.Send(command);
                byte[] buffer = new byte[1024];

                // Only one Receive is made, so a reply must arrive in a single read of at most
                // 1024 bytes.
                _clientSocket.Receive(buffer);

                if (buffer[0] == 95)
                {
                    for (int i = 1; i < buffer.Length; i++)
                    {
                        if (buffer[i] == 0)
                        {
                            break;
                        }
                        // Each byte is treated as a character and converted to its digit value;
                        // for the bytes 95, 49, 50, 0 the digits are 1 and 2, which are joined to
                        // "12" and returned as 12.
                        int parseNumber = (int)Char.GetNumericValue(Convert.ToChar(int.Parse(buffer[i].ToString())));
                        intValues.Add(parseNumber);
                    }
                    result = Convert.ToInt32(string.Join("", intValues));
                }
                return result;
            }
            catch
            {
                // Any exception returns 0, the same value as a reply whose first byte is not 95.
                return result;
            }
        }

        public void DoDispose()
        {
            // Disposing closes the only socket, so the instance cannot be used afterwards.
            _clientSocket.Dispose();
        }

        public String GetPrinterInformation(byte[] command)
        {
            List<string> values = new List<string>();
            try
            {
                _clientSocket.Send(command);
                byte[] buffer = new byte[1024];

                _clientSocket.Receive(buffer);

                if (buffer[0] == 95)
                {
                    for (int i = 1; i < buffer.Length; i++)
                    {
                        if (buffer[i] == 0)
                        {
                            break;
                        }
                        // Bytes map one-to-one to characters by value, without going through the
                        // encoding field.
                        char parseChar = Convert.ToChar(int.Parse(buffer[i].ToString()));
                        string parseString = parseChar.ToString();
                        values.Add(parseString);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than thrown, so the method returns whatever characters
                // it has collected, which may be an empty string.
                var exceptionWithTrace = new SocketErrorException($"Failed to send socket command ({command})", ex);
                AgentSDK.Log.Error($"An error occurred while trying to send socket pack. Reason: {exceptionWithTrace?.Message}. Error code: {exceptionWithTrace?.ErrorCode}");
                AgentSDK.Log.Debug($"Exception: {(object)exceptionWithTrace?.InnerException ?? "No inner exception"}");
            }

            var builder = new System.Text.StringBuilder();
            // The characters are joined back in order, so "AB" comes back as "AB".
            for (int i = 0; i < values.Count; i++)
            {
                builder.Append(values[i].ToString());
            }
            return builder.ToString();
        }
    }
}
