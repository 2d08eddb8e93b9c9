/*
 * Reads this model's page counters over SNMP and inherits everything else from OkidataStatistics.
 * The constructor stores the device and logs it, and LoadCountersList builds four counters from
 * one or two OIDs each, passing each one to Statistic.AddCounter with the device.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.EventMessages;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class ES4172LP : OkidataStatistics
    {
        public ES4172LP(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        

        public override void LoadCountersList()
        {
            // One variable is reused for every block, but each block assigns a new Counter before
            // filling it, so a counter already added is not changed by the later blocks.
            Counter counter;
            counter = new Counter(CounterType.DevicePages);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);//Total counter
            Statistic.AddCounter(printerDevice, counter);

            // Total and Mono come from two OIDs that differ only in their last index element, and
            // Color is never set here.
            counter = new Counter(CounterType.DevCountingCopierScannerCopies);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", this.printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.3", this.printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // The fax counter carries only a Total.
            counter = new Counter(CounterType.DevCountingFaxCopies);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0", this.printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.DevCountingPrinterScans);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", this.printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.3", this.printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
        
    }
}
