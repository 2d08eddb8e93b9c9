/*
 * Gathers capability flags, firmware, supplies and counters from a colour Utax device over SNMP
 * and writes them onto the PrinterDevice supplied to the constructor. All overrides act on that
 * single shared printerDevice field, so the constructor must run before any of them. Supplies are
 * filled by the common Utax default loader and then adjusted for every maintenance entry. Unlike
 * the monochrome models, most counters read Total, Mono and Color from separate OIDs rather than
 * deriving one from another, and each counter is passed to Statistic.AddCounter in the order
 * written.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrinterDataCollector.Domain;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels
{

    public class UtaxPC2655w : UtaxStatistics 
    {
        /// <summary>
        /// Saves the device for every later override and logs its manufacturer, model and resolved
        /// address at debug level.
        /// </summary>
        public UtaxPC2655w(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

        /// <summary>
        /// Capability flags are fixed for this model rather than queried: copier, duplex, colour,
        /// fax and scan are all reported as present.
        /// </summary>
        public override void GetIsCopier()
        {
printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
printerDevice.IsScan = true;
        }

        /// <summary>
        /// Concatenates three SNMP values with two ¬ separators, e.g. "A¬B¬C". If any of the three
        /// reads or its ToString throws, for example on a null response, the catch returns an empty
        /// string instead of a partial value.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString();
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// After the default Utax loader fills SuppliesList, the loop walks a ToList snapshot of
        /// it. With no break, every Maintenance supply, not just the first, gets its Description
        /// copied into PartNumber.
        /// </summary>
        public override void LoadSuppliesList()
        {
            new UtaxDefaultModel(printerDevice).LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList.ToList())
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
            // OidGeneral is defined outside this class; this counter records a Total only.
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, total);

            var pages = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPages);
            // Total, Mono and Color are three independent reads, so Total is not computed as Mono
            // plus Color and the three values are stored exactly as the device reports them.
            pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            pages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
            pages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, pages);

            var sheets = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalSheets);
            sheets.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            sheets.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
            sheets.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
            Statistic.AddCounter(printerDevice, sheets);

            // Mono, CopyColor and PrintMono each set only Total from a single OID and leave Mono
            // and Color unset.
            var mono = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Mono);
            mono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, mono);

            var copyColor = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyColor);
            copyColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, copyColor);

            var printMono = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintMono);
            printMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, printMono);

            // Copy, fax, scanner and fax-received each read Total, Mono and Color from OIDs that
            // differ only in the ninth-from-last position, 6, 7 and 8 respectively, with the final
            // component picking the counter.
            var copy = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Copy);
            copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            copy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            copy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, copy);

            var fax = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Fax);
            fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            fax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            fax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, fax);

            var scanner = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scanner);
            scanner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            scanner.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            scanner.Color = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, scanner);

            var faxReceived = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Fax_Received);
            faxReceived.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            faxReceived.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            faxReceived.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, faxReceived);

            // Each duplex field sums its own pair of OIDs ending in 8 and 9, e.g. Mono reads 400
            // and 100 to give 500, and Color reads 200 and 50 to give 250. Total is read from its
            // own pair rather than added from Mono and Color.
            var duplex = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Duplex);
            duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            duplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            duplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, duplex);
        }
    }
}
