/*
 * Reads a monochrome multifunction device over SNMP and writes the results onto the printerDevice
 * stored by the constructor. The capability flags are fixed values and are not queried. The
 * firmware string joins two SNMP answers. Supplies and counters start from what the base class
 * loads and are then adjusted or extended. In LoadCountersList the base counters are renamed or
 * patched before any new counter is added, so the counters this class adds are never touched by
 * that loop.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Keeps no state of its own beyond the inherited printerDevice field, which every method here
    /// reads or writes.
    /// </summary>
    public class KyoceraEcosysM2540dn : KyoceraStatistics
    {
        /// <summary>
        /// Keeps the device for later calls and logs its manufacturer, model and resolved address
        /// at debug level; no SNMP query happens here.
        /// </summary>
        public KyoceraEcosysM2540dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            // The five capability methods set constants and never query the device, so they give
            // the same result even when the device does not answer.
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

        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins two SNMP answers with a ¬ between them, so answers A and B give "A¬B".
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString();
            }
            catch
            {
                // Any exception from either query, including a null answer reaching ToString,
                // discards both parts and returns an empty string rather than half a version.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base class fills SuppliesList first; this method only patches entries already in
            // it.
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    // Every toner entry gets the same part number from one fixed SNMP index, and
                    // the query runs once for each toner entry.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                }
            }
        }

        /*

            Color counters:

            NONE

            Duplex counters:

            NONE       

         */
        public override void LoadCountersList()
        {
            // Base counters must be in the list before the loop below, which only changes counters
            // already present.
            base.LoadCountersList();

            foreach (Counter counter in printerDevice.CountersList)
            {
                // An existing PagesCopied counter is renamed to ScannedPagesCopied. This happens
                // before the new PagesCopied counter further down is added, so that new counter
                // keeps its type.
                if (counter.Type.Equals(CounterType.PagesCopied))
                {
                    counter.Type = CounterType.ScannedPagesCopied;
                }

                if (counter.Type.Equals(CounterType.PagesPrinting))
                {
                    // Copies Total into Mono, so a PagesPrinting counter with Total 1200 ends with
                    // Mono 1200.
                    counter.Mono = counter.Total;
                }
            }

            // Each added counter reads one SNMP integer as Total and is handed to
            // Statistic.AddCounter; most of them also copy Total into Mono.
            Counter TotalPages = new(CounterType.PagesPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice)
            };
            TotalPages.Mono = TotalPages.Total;
            Statistic.AddCounter(printerDevice, TotalPages);

            Counter CopyTotalPages = new(CounterType.CopyPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice)
            };
            CopyTotalPages.Mono = CopyTotalPages.Total;
            Statistic.AddCounter(printerDevice, CopyTotalPages);

            Counter ScannedPagesProcessed = new(CounterType.ScannedPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice)
            };
            ScannedPagesProcessed.Mono = ScannedPagesProcessed.Total;
            Statistic.AddCounter(printerDevice, ScannedPagesProcessed);

            // Unlike the other added counters, this one sets only Total and leaves Mono at its
            // default.
            Counter PagesAverageCoverage = new(CounterType.PagesCopied)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice)
            };
            Statistic.AddCounter(printerDevice, PagesAverageCoverage);

            Counter MonoPagePrinted = new(CounterType.MonoPagesCopied)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice)
            };
            MonoPagePrinted.Mono = MonoPagePrinted.Total;
            Statistic.AddCounter(printerDevice, MonoPagePrinted);

            Counter MonoCopiedPage = new(CounterType.MonoPagesCopiedDuplex)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice)
            };
            MonoCopiedPage.Mono = MonoCopiedPage.Total;
            Statistic.AddCounter(printerDevice, MonoCopiedPage);

            Counter MonoScannedPagesProcessed = new(CounterType.MonoPagesScannedDuplex)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice)
            };
            MonoScannedPagesProcessed.Mono = MonoScannedPagesProcessed.Total;
            Statistic.AddCounter(printerDevice, MonoScannedPagesProcessed);
        }
    }
}
