/*
 * Gives one Utax model fixed capability flags and reads its firmware, supplies and counters over
 * SNMP into the shared printerDevice. Supplies are read by a UtaxDefaultModel built on the same
 * device, and this class only adjusts the result. Counters are read here from enterprise rows and,
 * because the model is flagged as mono only, each Mono copies its Total before
 * Statistic.AddCounter receives it.
 */
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines
{
    public class UtaxP5532DN : UtaxStatistics
    {
        public UtaxP5532DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            // The capability flags are fixed, not queried: no copier, duplex on, mono only, no fax
            // and no scan.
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

        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins the two firmware rows with a ¬ separator, so "A" and "B" give "A¬B". If
                // either read or ToString throws, the whole result is an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            // Reading is delegated to UtaxDefaultModel, which fills the same
            // printerDevice.SuppliesList that this method then scans.
            var utaxDefault = new UtaxDefaultModel(printerDevice);
            utaxDefault.LoadSuppliesList();

            // ToList copies the list, so the loop walks a snapshot.
            var suppliesList = printerDevice.SuppliesList.ToList();
            foreach (var supply in suppliesList)
            {
                // Only the first waste toner box found has its description copied into PartNumber;
                // the return ends the method there, so any later match is left as it is.
                if (supply.Type == Monitor.Business.Supplies.SupplyType.wasteTonerBox)
                {
                    supply.PartNumber = supply.Description;
                    return;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Total Counter (Page Count)
            var total = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.GeneralPageCount);
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            Statistic.AddCounter(printerDevice, total);

            // Print Counter
            var printCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintColoredMonochromaticPageCount);
            printCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", printerDevice);
            // Mono is set equal to Total in every block because this model is flagged as mono only
            // by GetIsColor.
            printCounter.Mono = printCounter.Total;

            Statistic.AddCounter(printerDevice, printCounter);

            // Copy Counter
            var copyCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyColoredMonochromaticPageCount);
            copyCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            copyCounter.Mono = copyCounter.Total;

            Statistic.AddCounter(printerDevice, copyCounter);

            // Scan Total Counter
            var scanTotal = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ScanPageCount);
            scanTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            scanTotal.Mono = scanTotal.Total;

            Statistic.AddCounter(printerDevice, scanTotal);

            // Scan Color 200 Counter
            var scanCalor200 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scan200PageCount);
            scanCalor200.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            scanCalor200.Mono = scanCalor200.Total;

            Statistic.AddCounter(printerDevice, scanCalor200);

            // Scan Color 300 Counter
            var scanColor300 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scan300PageCount);
            scanColor300.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            scanColor300.Mono = scanColor300.Total;

            Statistic.AddCounter(printerDevice, scanColor300);

            // Scan Color 400 Counter
            var scanColor400 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scan400PageCount);
            scanColor400.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            scanColor400.Mono = scanColor400.Total;

            Statistic.AddCounter(printerDevice, scanColor400);

            // Scan Color 75 Counter
            var scanTotal75 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ScanTotal75);
            // The 75 counter is the sum of two rows: 40 and 12 give a Total and Mono of 52.
            scanTotal75.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            scanTotal75.Mono = scanTotal75.Total;

            Statistic.AddCounter(printerDevice, scanTotal75);
        }
    }
}
