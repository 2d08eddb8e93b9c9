using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrinterDataCollector.Domain;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels
{

    /// <summary>
    /// Colour multifunction profile: all capability flags are fixed to true regardless of what the
    /// device reports.
    /// </summary>
    public class UtaxPC2655w : UtaxStatistics 
    {
        public UtaxPC2655w(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");

        }

        public override void GetIsCopier()
        {
bx.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
bx.IsDuplex = true;
        }

        public override void GetIsColor()
        {
bx.IsColor = true;
        }

        public override void GetIsFax()
        {
bx.IsFax = true;
        }

        public override void GetIsScan()
        {
bx.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Three firmware parts joined with "¬", one more than the monochrome models; any
                // failed read makes the whole result empty.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", bx).ToString();
            }
            catch { return string.Empty; }
        }

        public override void LoadSuppliesList()
        {
            new UtaxDefaultModel(bx).LoadSuppliesList();

            // Unlike the monochrome models there is no break, so every maintenance supply gets its
            // description copied into the part number.
            foreach (var supply in bx.SuppliesList.ToList())
            {

                if (supply.Type == Monitor.Business.Supplies.SupplyType.Maintenance)
                {
                    supply.PartNumber = supply.Description;
                }

            }
        }

        public override void LoadCountersList()
        {
            var total = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Total);
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);
            Statistic.AddCounter(bx, total);

            var pages = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPages);
            // Pages and sheets come from a different OID branch than the monochrome models, with
            // separate mono and colour reads instead of copying Total.
            pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", bx);
            // Mono and Color are read independently, so Mono plus Color need not equal Total if
            // the device counters drift.
            pages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", bx);
            pages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", bx);
            Statistic.AddCounter(bx, pages);

            var sheets = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalSheets);
            // Sheets counter is added only for this model; it uses the same layout as pages with a
            // final index of 2 instead of 1.
            sheets.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", bx);
            sheets.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", bx);
            sheets.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", bx);
            Statistic.AddCounter(bx, sheets);

            var mono = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Mono);
            // Only Total is set here, leaving Mono and Color at their defaults.
            mono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", bx);
            Statistic.AddCounter(bx, mono);

            var copyColor = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyColor);
            // Colour copies and mono prints are separate counter types carrying only a total.
            copyColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", bx);
            Statistic.AddCounter(bx, copyColor);

            var printMono = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintMono);
            printMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", bx);
            Statistic.AddCounter(bx, printMono);

            var copy = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Copy);
            // Function counters share a layout: the column before the last index selects total,
            // mono or colour, and the last index selects the function.
            copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", bx);
            copy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", bx);
            copy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", bx);
            Statistic.AddCounter(bx, copy);

            var fax = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Fax);
            fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", bx);
            fax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", bx);
            fax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", bx);
            Statistic.AddCounter(bx, fax);

            var scanner = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scanner);
            scanner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", bx);
            scanner.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", bx);
            // This OID has no leading dot, unlike the others.
            scanner.Color = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", bx);
            Statistic.AddCounter(bx, scanner);

            var faxReceived = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Fax_Received);
            faxReceived.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", bx);
            faxReceived.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", bx);
            faxReceived.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", bx);
            Statistic.AddCounter(bx, faxReceived);

            var duplex = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Duplex);
            // Each duplex figure adds the two device duplex counters for its column, so total,
            // mono and colour are each built from two reads.
            duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", bx) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", bx);
            duplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", bx) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", bx);
            duplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", bx) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", bx);
            Statistic.AddCounter(bx, duplex);
        }
    }
}
