/*
 * Reports counters for one Sharp model through SharpStatistics. The constructor keeps the device
 * and logs it. Capability flags and supplies are left to the base class. Counter loading reuses
 * another model's loader and then adds one account counter of its own.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX4110N : SharpStatistics
    {
        public MX4110N(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Counters come from the MX3100N loader, which writes into the device passed here,
            // then one extra counter is added on top.
            AgentSDK.Log.Debug($"{this.printerDevice.Model} using MX3100N's counters loader");
            //Mesmo contador do MX3100N
            MX3100N mx3100N = new MX3100N(this.printerDevice);
            // The account counter below is built only after this call returns, so it is added
            // after every counter the MX3100N loader records.
            mx3100N.LoadCountersList();

            //Account.All para esse modelo
            Counter counter = new Counter(CounterType.AccountAll);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.61", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.63", this.printerDevice);
            // Total is summed rather than read, for example Mono 800 and Color 200 give Total
            // 1000.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.printerDevice, counter);
        }
    }
}
