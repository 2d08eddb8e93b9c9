/*
 * Reads counters for one device through SNMP and derives some mono and total values by arithmetic,
 * while capability flags are fixed to true. LoadCountersList builds five counters and hands each
 * one to Statistic.AddCounter. LoadSuppliesList builds an HL5340D around the same device object
 * and runs that model's supply loader instead of any inherited one.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;

using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPJ140W : BrotherStatistics
    {
        public DCPJ140W(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.PagesTotal);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            var counter2 = new Counter(CounterType.PagesPrinted);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            // Mono is derived as Total minus Color only when Color is positive. For example, a
            // Total of 1200 with a Color of 300 gives a Mono of 900. A Color of zero or below is
            // stored as 0, and Mono then equals Total.
            if (counter2.Color > 0)
            {
                counter2.Mono = counter2.Total - counter2.Color;
            }
            else
            {
                counter2.Color = 0;
                counter2.Mono = counter2.Total;
            }            
            Statistic.AddCounter(printerDevice, counter2);

            var counter3 = new Counter(CounterType.PagesFax);
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter3);

            var counter4 = new Counter(CounterType.PagesCopies);
            // The copy total is not read from the device; it is computed. For example, a Mono of
            // 50 and a Color of 20 give a Total of 70.
            counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            counter4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            counter4.Total = counter4.Mono + counter4.Color;
            Statistic.AddCounter(printerDevice, counter4);

            var counter5 = new Counter(CounterType.PagesScan);
            // The scan total reads only one value, where DCP9045CDN sums three.
            counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter5);
        }

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{printerDevice.Model} using HL5340D's supplies loader");

            // The HL5340D instance shares this printerDevice object, so its loader works on the
            // device being read here.
            var engine = new HL5340D(printerDevice);
            engine.LoadSuppliesList();
        }
    }
}
