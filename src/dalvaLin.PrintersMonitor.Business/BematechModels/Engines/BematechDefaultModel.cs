/*
 * Reads the firmware version and serial number from the device over a raw socket and passes
 * counter loading to another engine class. Each read builds a new SocketHelper on the resolved IP
 * address and sends a fixed command byte sequence. It strips CRLF pairs from the reply and
 * disposes the helper on both the success path and the exception path. The _helperSocket field
 * only holds the helper for the call in progress.
 */
using dalvaLin.Monitor.Business;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Helper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BematechModels.Engines
{
    public class BematechDefaultModel : BematechStatistics
    {
        SocketHelper _helperSocket;

        public BematechDefaultModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: Bematech 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override string GetFirmwareVersion()
        {
            _helperSocket = new SocketHelper(printerDevice.IpAddressResolved);
            try
            {
                // Only the first five characters left after CRLF removal are kept. A shorter reply
                // makes Substring throw, which lands in the catch, so the method returns an empty
                // string.
                string firmVersion = _helperSocket.GetPrinterInformation(new byte[] { 29, 0x49, 0x41 }).Replace("\r\n", string.Empty).Substring(0, 5);
                _helperSocket.DoDispose();
                return firmVersion;
            }
            catch
            {
                _helperSocket.DoDispose();
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                _helperSocket = new SocketHelper(printerDevice.IpAddressResolved);
                // Unlike the firmware reply, the serial number is returned at full length after
                // CRLF removal. Any exception during the exchange yields an empty string.
                string serialNumber = _helperSocket.GetPrinterInformation(new byte[] { 29, 73, 0x44 }).Replace("\r\n", string.Empty);
                _helperSocket.DoDispose();
                return serialNumber;
            }
            catch
            {
                _helperSocket.DoDispose();
                return string.Empty;
            }
        }

        /// <summary>
        /// Counters are loaded by a separate engine instance built on the same device object; this
        /// class adds no counter logic of its own.
        /// </summary>
        public override void LoadCountersList()
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Printer: " + this.printerDevice.Model + " is calling Bematech 1's counter loader, which calls EpsonTMT20X's counter loader.");
            EpsonTMT20X EpsonTmt20x = new EpsonTMT20X(this.printerDevice);
            EpsonTmt20x.LoadCountersList();
        }
    }
}
