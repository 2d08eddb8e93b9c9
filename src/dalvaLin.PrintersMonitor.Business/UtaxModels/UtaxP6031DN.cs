/*
 * Collects capability flags, firmware text, supplies and counters for a monochrome Utax device
 * over SNMP and stores them on the PrinterDevice handed to the constructor. All overrides share
 * that single printerDevice field, so construction must come first. The supply list is built by
 * the common Utax default loader and then patched. Each counter is read from one or two OIDs, has
 * its Total copied into Mono, and is registered through Statistic.AddCounter in the order written.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrinterDataCollector.Domain;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels 
{

    public class UtaxP6031DN : UtaxStatistics 
    {
        /// <summary>
        /// Keeps the device for all later calls and writes a debug log line naming its
        /// manufacturer, model and resolved IP address.
        /// </summary>
        public UtaxP6031DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
           
        }

        /// <summary>
        /// These flags are hard-coded for this model instead of being read over SNMP: duplex is
        /// true and copier, colour, fax and scan are false.
        /// </summary>
        public override void GetIsCopier()
        {
printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
printerDevice.IsScan = false;
        }

        /// <summary>
        /// Returns the two SNMP values separated by ¬, e.g. "A¬B". If either read or its ToString
        /// throws, such as on a null response, the catch turns the whole result into an empty
        /// string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString();
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// The default Utax loader populates SuppliesList first; this loop then runs over a ToList
        /// snapshot and copies Description into PartNumber for the first Maintenance supply only,
        /// since break ends the loop at that match.
        /// </summary>
        public override void LoadSuppliesList()
        {
            new UtaxDefaultModel(printerDevice).LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList.ToList())
            {

                if (supply.Type == Monitor.Business.Supplies.SupplyType.Maintenance)
                {
                    supply.PartNumber = supply.Description;
                    break;
                }

            }
        }

        public override void LoadCountersList()
        {
            // OidGeneral is defined outside this class; this Total counter is added without a Mono
            // value.
            var total = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Total);
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, total);

            var pages = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPages);
            pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", printerDevice);
            // With no colour path, Mono simply repeats Total here and for every counter after it.
            pages.Mono = pages.Total;
            Statistic.AddCounter(printerDevice, pages);

            var mono = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Mono);
            mono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            mono.Mono = mono.Total;
            Statistic.AddCounter(printerDevice, mono);

            var copy = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Copy);
            copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            copy.Mono = copy.Total;
            Statistic.AddCounter(printerDevice, copy);

            var fax = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Fax);
            fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            fax.Mono = fax.Total;
            Statistic.AddCounter(printerDevice, fax);

            var scanner = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scanner);
            scanner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            scanner.Mono = scanner.Total;
            Statistic.AddCounter(printerDevice, scanner);

            var faxReceived = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Fax_Received);
            faxReceived.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            faxReceived.Mono = faxReceived.Total;
            Statistic.AddCounter(printerDevice, faxReceived);

            var duplex = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Duplex);
            // Duplex is the sum of two separate OID reads, so 900 and 100 give a Total of 1000,
            // which Mono then copies.
            duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            duplex.Mono = duplex.Total;
            Statistic.AddCounter(printerDevice, duplex);
        }

    }
}
