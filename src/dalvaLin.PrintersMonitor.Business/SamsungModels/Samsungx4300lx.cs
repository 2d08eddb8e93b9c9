/*
 * Reads counters for one Samsung model from the shared default engine, drops the first Scanned
 * counter that engine added, and adds a Reports counter built from two SNMP values. The
 * constructor stores the device the counter method works on.
 */
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class Samsungx4300lx : SamsungStatistics
    {
        public Samsungx4300lx(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Samsung default counters (general and billing)
            new Engines.SamsungDefaultEngine(device).LoadCountersList();

            //Removing Samsung default counters
            foreach (Counter counter in device.CountersList)
            {
                // Break stops the loop right after the removal, since enumerating a List after
                // changing it throws; only the first Scanned counter is removed.
                if (counter.Type == CounterType.Scanned)
                {
                    device.CountersList.Remove(counter);
                    break;
                }
            }

            //Specifics
            var reportImpressions = new Counter(CounterType.Reports);
            // Mono and Color come from two cells of the same column, and Total is their sum.
            // Example: 120 and 15 give 135.
            reportImpressions.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.98", device);
            reportImpressions.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.99", device);
            reportImpressions.Total = reportImpressions.Mono + reportImpressions.Color;

            Statistic.AddCounter(device, reportImpressions);
        }
    }
}
