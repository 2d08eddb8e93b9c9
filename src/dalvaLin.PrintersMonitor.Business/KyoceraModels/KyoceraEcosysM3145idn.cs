/*
 * Reads the status of one fax-capable mono device over SNMP and writes every result onto the
 * PrinterDevice given to the constructor. The capability methods set fixed flags. LoadSuppliesList
 * and LoadCountersList each run the base loader first and then adjust the entries it put on the
 * device's lists. LoadCountersList then appends four counters of its own through
 * Statistic.AddCounter, each filled from a single reading.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Status reader for a fax-capable mono model; it follows the same counter scheme as the
    /// M2540dn, plus one extra counter.
    /// </summary>
    public class KyoceraEcosysM3145idn : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device that every later method reads from and writes to; the log line
        /// dereferences it, so a null device throws here.
        /// </summary>
        public KyoceraEcosysM3145idn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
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
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // The base loader must fill SuppliesList first, because the loop below only sets part
            // numbers on entries that already exist.
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    // Every toner entry gets the same value, read from the first entry of the
                    // standard printer MIB supplies table. ToString is called with no null check,
                    // so a null response would throw.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            // Loaded first so the loop below can retype and fill the counters the base created.
            base.LoadCountersList();

            foreach (Counter counter in printerDevice.CountersList)
            {
                // PagesCopied entries from the base list are renamed, and the printing total is
                // treated as entirely mono.
                if (counter.Type.Equals(CounterType.PagesCopied))
                {
                    counter.Type = CounterType.ScannedPagesCopied;
                }

                if (counter.Type.Equals(CounterType.PagesPrinting))
                {
                    counter.Mono = counter.Total;
                }
            }

            // Copy and print totals come from entries 2 and 1 of the same enterprise table. Each
            // one is mirrored into Mono, so a reading of 500 gives Total 500 and Mono 500.
            Counter CopyTotalPages = new(CounterType.CopyPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice)
            };
            CopyTotalPages.Mono = CopyTotalPages.Total;
            Statistic.AddCounter(printerDevice, CopyTotalPages);

            Counter TotalPages = new(CounterType.PagesPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice)
            };
            TotalPages.Mono = TotalPages.Total;
            Statistic.AddCounter(printerDevice, TotalPages);

            Counter ScannedPagesProcessed = new(CounterType.ScannedPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice)
            };
            ScannedPagesProcessed.Mono = ScannedPagesProcessed.Total;
            Statistic.AddCounter(printerDevice, ScannedPagesProcessed);

            // Read from a separate enterprise subtree and stored as FaxPages with Total only.
            Counter PageAverageCoverage = new(CounterType.FaxPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.46.10.1.1.5.3", printerDevice)
            };
            Statistic.AddCounter(printerDevice, PageAverageCoverage);
        }
    }
}
