/*
 * Reads usage counters and supplies of one KM2560 over SNMP, for the device given at construction.
 * LoadCountersList builds one Counter per type and fills Total from one OID or from the sum of
 * two. For job and paper-size types it also copies Total into Mono, then registers each counter
 * through Statistic.AddCounter. LoadSuppliesList reuses the base supply routine and then copies
 * descriptions into empty part numbers. Both methods read the printerDevice field, so the
 * constructor has to run first.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Counter and supply reader for the KM2560; the device it reads is fixed at construction and
/// stored in the inherited printerDevice field.
/// </summary>
public class KyoceraKM2560 : KyoceraStatistics
{
    public KyoceraKM2560(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        // The log message reads properties of printerDevice, so a null device fails here with a
        // NullReferenceException before either load method can run.
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    
    /// <summary>
    /// Each counter is built, filled from one or two OIDs, then handed to Statistic.AddCounter, so
    /// every AddCounter call registers one reading of that type for printerDevice.
    /// </summary>
    public override void LoadCountersList()
    {
        Counter counter = new Counter(CounterType.Copy);
        // Copy reads the inherited OidGeneral and, unlike the job counters below, leaves Mono
        // unset.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        // Each AddCounter call receives the current counter object, and the variable is then
        // pointed at a new Counter, so no instance is registered twice.
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Page);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
        // Mono mirrors Total for the job counters, so these counts are stored as entirely
        // monochrome.
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Print);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Scan);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        // The three list counters carry only Total; Mono is not set for them.
        counter = new Counter(CounterType.PrintableList);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.CopiableList);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.ScannableList);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
        // ScannableList adds two readings, so values of 120 and 30 register a Total of 150.
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        // The size counters read consecutive rows of one table, with final component 1 for A3
        // through 10 for Statement, each with Mono equal to Total.
        counter = new Counter(CounterType.A3);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.B4);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.A4);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.B5);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.A5);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Folio);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Tabloid);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Legal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Letter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Statement);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.OthersB5);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
        // OthersB5 takes the last two rows, 11 and 12, summed, and is registered once.
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
    }

    /// <summary>
    /// Runs the base supply load first, so printerDevice.SuppliesList is filled before the part numbers below
    /// are patched.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (var supply in printerDevice.SuppliesList)
        {
            // ToLower makes the match case-insensitive; a supply that already has a part number
            // keeps it, and only null or empty ones are filled.
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
            {
                // The full description is copied as is, so "Toner TK" becomes the part number
                // "Toner TK", not just the "TK" part.
                supply.PartNumber = supply.Description;
            }
        }
    }
}
