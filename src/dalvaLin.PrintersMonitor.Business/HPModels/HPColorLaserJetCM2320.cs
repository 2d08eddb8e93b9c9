/*
 * Reads usage counters for one HP colour model over SNMP. Each block builds a Counter of one type,
 * fills it from one or two OIDs and hands it to Statistic.AddCounter for the stored device, while
 * supplies come unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetCM2320 : HPStatistics
    {
        public HPColorLaserJetCM2320(PrinterDevice printerDevice)
        {
            // Every override reads and writes through device, so the constructor sets it before
            // any load call.
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");           
        }

        public override void LoadCountersList()
        {
            // Total reading from HP specific oid
            Counter counter;
            counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);
            counter.Mono = counter.Total;
            counter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", device);
            // Mono starts equal to Total and is reduced only for a positive colour reading, e.g.
            // Total 1000 and Color 300 give Mono 700, while Color 0 leaves Mono at 1000.
            if (counter.Color > 0)
            {
                counter.Mono = counter.Total - counter.Color;
            }
            Statistic.AddCounter(device, counter);

            // Pages
            counter = new Counter(CounterType.Pages);
            counter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.74.0", device);
            Statistic.AddCounter(device, counter);

            // Scan (SCAN TO ANYWHERE)
            counter = new Counter(CounterType.Scan);
            counter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.11.2.3.9.4.2.1.3.7.1.32.0", device);
            // All scans are booked as mono.
            counter.Mono = counter.Total;
            Statistic.AddCounter(device, counter);

            // Fax
            counter = new Counter(CounterType.Fax);
            counter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.11.2.3.9.4.2.1.3.7.1.36.0", device);
            Statistic.AddCounter(device, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
