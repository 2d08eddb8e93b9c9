using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrinterDataCollector.Domain;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels 
{

    /// <summary>
    /// Same fixed capability profile and counter set as the P5531DN: monochrome, duplex, no copy,
    /// fax or scan.
    /// </summary>
    public class UtaxP6031DN : UtaxStatistics 
    {
        public UtaxP6031DN(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
           
        }

        public override void GetIsCopier()
        {
bx.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
bx.IsDuplex = true;
        }

        public override void GetIsColor()
        {
bx.IsColor = false;
        }

        public override void GetIsFax()
        {
bx.IsFax = false;
        }

        public override void GetIsScan()
        {
bx.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins two firmware parts with "¬"; a failure on either read returns an empty
                // string rather than half a version.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", bx).ToString();
            }
            catch { return string.Empty; }
        }

        public override void LoadSuppliesList()
        {
            // Shared Utax supplies are loaded before the maintenance entry is adjusted below.
            new UtaxDefaultModel(bx).LoadSuppliesList();

            // Loops over a snapshot and stops at the first maintenance supply, so only that one's
            // part number is overwritten with its description.
            foreach (var supply in bx.SuppliesList.ToList())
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
            var total = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Total);
            // The total counter comes from the inherited general OID.
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);
            Statistic.AddCounter(bx, total);

            var pages = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPages);
            pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", bx);
            // Mono mirrors Total on every counter here since the device has no colour path.
            pages.Mono = pages.Total;
            Statistic.AddCounter(bx, pages);

            var mono = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Mono);
            mono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", bx);
            mono.Mono = mono.Total;
            Statistic.AddCounter(bx, mono);

            var copy = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Copy);
            copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", bx);
            copy.Mono = copy.Total;
            Statistic.AddCounter(bx, copy);

            var fax = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Fax);
            fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", bx);
            fax.Mono = fax.Total;
            Statistic.AddCounter(bx, fax);

            var scanner = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scanner);
            scanner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", bx);
            scanner.Mono = scanner.Total;
            Statistic.AddCounter(bx, scanner);

            var faxReceived = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Fax_Received);
            faxReceived.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", bx);
            faxReceived.Mono = faxReceived.Total;
            Statistic.AddCounter(bx, faxReceived);

            var duplex = new dalvaLin.Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Duplex);
            // Duplex total adds two separate device counters; both are read on every call.
            duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", bx) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", bx);
            duplex.Mono = duplex.Total;
            Statistic.AddCounter(bx, duplex);
        }

    }
}
