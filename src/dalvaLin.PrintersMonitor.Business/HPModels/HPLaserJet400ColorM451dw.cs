/*
 * Reads a color model whose capability flags are constants. Serial number and firmware are fetched
 * as raw SNMP values, and the supplies produced by the base loader are post-processed. Both
 * getters turn any exception into an empty string.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet400ColorM451dw : HPStatistics
    {
        public HPLaserJet400ColorM451dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() { printerDevice.IsCopier = false; }
        public override void GetIsDuplex() { printerDevice.IsDuplex = true; }
        public override void GetIsColor() { printerDevice.IsColor = true; }
        public override void GetIsFax() { printerDevice.IsFax = false; }
        public override void GetIsScan() { printerDevice.IsScan = false; }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The first two characters of the response text are removed. A response shorter
                // than that throws and falls into the catch.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString().Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in printerDevice.SuppliesList)
            {
                // Every supply gets a capacity of 100, whatever the base loader read.
                item.MaxCapacity = 100;
                // Keeps the text after the first hyphen, so "AB-123" becomes "123". With no
                // hyphen, IndexOf returns -1, the start becomes 0 and the string is unchanged.
                // SerialNumber must be non-null here.
                item.SerialNumber = item.SerialNumber.Substring(item.SerialNumber.IndexOf('-') + 1);
            }
        }
    }
}
