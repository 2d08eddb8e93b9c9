/*
 * Reads this model's counters over SNMP and records each with Statistic.AddCounter, using fixed
 * OIDs, summed sheet rows and the scan-counter flag that gates a Digitalization fallback. There is
 * no paper-size table walk. After the inherited code loads supplies, the level of each non-drum
 * supply is replaced by 100 minus its value.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels;

public class MinoltaBizhub223 : KonicaStatistics
{
    public MinoltaBizhub223(PrinterDevice printerDevice)
    {
        // Set before logging, because the log line reads printerDevice.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Readings are taken in a fixed order, with a fresh Counter for each one, and the counters are
    /// added as they are read. Fax counts come from column 3 rows 9 and 10 with last arc 1. The
    /// scanned counters use the same arcs but end in 0.
    /// </summary>
    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.PagesPrints)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };

        Statistic.AddCounter(printerDevice, counter);

        #region Copies
        counter = new Counter(CounterType.CopyColor)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice)
        };
        counter.Mono = counter.Total;

        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.CopyMono)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
        #endregion Copies

        #region Prints
        counter = new Counter(CounterType.PrintsNetMono)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.FaxPrints)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.SheetsFax)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.ClicksAdf)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice)
        };
        Statistic.AddCounter(printerDevice, counter);

        // Set by any true AddCounter result among the three scan counters. When it stays false, a
        // Digitalization value is read instead.
        bool isFullFunction = false;

        #region Scanned
        counter = new Counter(CounterType.ImagesScanned)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printerDevice)
        };
        if (Statistic.AddCounter(printerDevice, counter))
        {
            isFullFunction = true;
        }

        counter = new Counter(CounterType.ImagesFaxScanned)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice)
        };
        if (Statistic.AddCounter(printerDevice, counter))
        {
            isFullFunction = true;
        }

        counter = new Counter(CounterType.ImagesPaperButlerScanned)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice)
        };
        if (Statistic.AddCounter(printerDevice, counter))
        {
            isFullFunction = true;
        }
        #endregion

        // As in the scan logic above, a Digitalization counter is added only if the reply parses
        // as an integer greater than 0. An unparsable or zero reply adds no counter.
        if (!isFullFunction)
        {
            counter = new Counter(CounterType.Digitalization);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printerDevice).ToString(), out int total))
            {
                if (total > 0)
                {
                    counter.Total = total;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }
        }
        #endregion Prints

        // The sheet totals add four rows whose OIDs differ in the second-to-last arc. SheetsPrint
        // uses rows ending in 2 and SheetsCopy uses rows ending in 1.
        counter = new Counter(CounterType.SheetsPrint)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice),
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.SheetsCopy)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
    }

    public override void LoadSuppliesList()
    {
        // The base call must run first, because it fills printerDevice.SuppliesList, which the loop below
        // rewrites.
        base.LoadSuppliesList();

        // Each supply object in the list is modified in place.
        foreach (var item in printerDevice.SuppliesList)
        {
            #region DrumContent
            // Drum content entries keep the level set by the base loader. Only the other entries
            // are converted.
            if (item.Type != SupplyType.DrumContent)
            {
                // For example, a Level of 30 gives a StatusRemain of 70, and Level then becomes
                // 70. Running this loop a second time on the same list would turn 70 back into 30,
                // so it must run once per base load.
                item.StatusRemain = 100 - item.Level;
                item.Level = item.StatusRemain;
            }
            #endregion
        }
    }
}
