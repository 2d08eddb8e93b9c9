/*
 * Builds usage counters and a trimmed supply list for one device model through SNMP reads on the
 * device passed to the constructor. The constructor stores that device in the inherited
 * printerDevice field, and every later call reads or writes that shared object. The GetIs*
 * overrides set capability flags without querying the device. LoadSuppliesList delegates to
 * another model's loader and removes some entries. LoadCountersList reads fixed totals, then scans
 * an indexed per-paper-size table and maps recognised size codes to counters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

/// <summary>
/// MFC9330CDW
/// </summary>
public class MFC9330CDW : BrotherStatistics
{
    /// <summary>
    /// Intitializes the <see cref="PrinterDevice"/>
    /// </summary>
    /// <param name="printerDevice"></param>
    public MFC9330CDW(PrinterDevice printerDevice)
    {
        // Every SNMP read in the methods below targets this device, and every result is written
        // onto it, so it must be set before they run.
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Marks the device as a copier
    /// </summary>
    public override void GetIsCopier()
    {
        // The flags are set to true whatever the device reports. The per-size counters read
        // IsColor, so GetIsColor must run before LoadCountersList for their Mono values to stay
        // unset.
        printerDevice.IsCopier = true;
    }

    /// <summary>
    /// Marks the device as a fax
    /// </summary>
    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    /// <summary>
    /// Marks the device as using color toner
    /// </summary>
    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    /// <summary>
    /// Marks the device as duplex
    /// </summary>
    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    /// <summary>
    /// Marks the device as a scanner
    /// </summary>
    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    /// <summary>
    /// Loads the supply list acording to the device's manufacturer and model
    /// </summary>
    public override void LoadSuppliesList()
    {
        // The other model's loader fills printerDevice.SuppliesList, and this method only filters
        // what it produced.
        FensaTra.SDK.Setup.AgentSDK.Log.Debug(printerDevice.Model  + " using HL5340D's supplies loader");
        var device = new HL5340D(printerDevice);
        device.LoadSuppliesList();

        // A copy is iterated because removing items from a List during its own foreach throws
        // InvalidOperationException.
        var supplies_aux = new List<Supply>(printerDevice.SuppliesList);

        foreach (var sup in supplies_aux)
        {
            // Entries are removed when their description contains "toner/ink", ignoring case.
            if (sup.Description.ToLower().Contains("toner/ink"))
            {
                printerDevice.SuppliesList.Remove(sup);
            }
            // Unlike a leading-space match, any description containing "unit" is dropped,
            // including "Drum Unit". If an entry matches both checks, the second Remove finds
            // nothing and returns false, so nothing fails.
            if (sup.Description.ToLower().Contains("unit"))
            {
                printerDevice.SuppliesList.Remove(sup);
            }
        }
    }

    /// <summary>
    /// Loads the <seealso cref="Counter"/>s list according to the <seealso cref="PrinterDevice"/>'s manufacturer and model
    /// </summary>
    public override void LoadCountersList()
    {
        // The value at the base-class OidGeneral is recorded as the scan total and has no colour
        // split.
        var generalCounter = new Counter(CounterType.ScanTotal)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };
        Statistic.AddCounter(printerDevice, generalCounter);

        // Total, Mono and Color come from three separate reads, so nothing guarantees Mono plus
        // Color equals Total.
        var printTotal = new Counter(CounterType.PrintTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice)
        };
        Statistic.AddCounter(printerDevice, printTotal);

        // Impressions are stored exactly as read, with no fallback OID when Total is zero and no
        // copying of Total into Mono.
        var totalImpressions = new Counter(CounterType.Impressions)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice)
        };
        Statistic.AddCounter(printerDevice, totalImpressions);

        // Only Total and Mono are read for faxes, so Color keeps whatever value a new Counter
        // starts with.
        var faxTotal = new Counter(CounterType.FaxTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice)
        };
        Statistic.AddCounter(printerDevice, faxTotal);

        var copyTotal = new Counter(CounterType.CopyTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice)
        };
        // The three copy OIDs are summed; for example, replies of 40, 10 and 2 give Total 52.
        copyTotal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
        copyTotal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
        Statistic.AddCounter(printerDevice, copyTotal);

        // The first pass counts table rows: it probes indexes from 1 upward and stops at the first
        // empty reply. For example, if rows 1 and 2 answer and row 3 is empty, accounting ends at
        // 3.
        var accounting = 0;
        var response = 0;
        do
        {
            accounting++;
        } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + accounting.ToString(), printerDevice).ToString()));

        // The second pass covers indexes 1 to accounting minus 1. If the first probe is empty,
        // accounting is 1 and no per-size counter is made.
        for (var i = 1; i < accounting; i++)
        {
            // The reply at column 2 of each row is parsed as a size code. A row is skipped when
            // its reply is not numeric or its code matches no case.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), printerDevice).ToString(), out response))
            {
                // A matched row reads its page count from column 3 at the same index. For example,
                // code 2 in row 1 turns the value at the column 3 OID ending in .1 into a
                // BlackAndWhitePagesLetter counter. Rows whose codes share a case each add a
                // separate counter of that type.
                switch (response)
                {
                    case 999:
                        // Each case follows the same steps: create the counter, set Total, mirror
                        // Total into Mono when IsColor is false, then call Statistic.AddCounter.
                        var a2Pages = new Counter(CounterType.BlackAndWhitePagesA2);
                        a2Pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            a2Pages.Mono = a2Pages.Total;
                        }
                        Statistic.AddCounter(printerDevice, a2Pages);
                        break;
                    case 26: // A3
                    case 893: // Executive
                    case 894: // Folio
                        var a3Pages = new Counter(CounterType.BlackAndWhitePagesA3);
                        a3Pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            a3Pages.Mono = a3Pages.Total;
                        }
                        Statistic.AddCounter(printerDevice, a3Pages);
                        break;
                    case 898: // Envelope Commercial #10
                        var envelopeCommercial = new Counter(CounterType.EnvelopeComercialNumber10);
                        envelopeCommercial.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            envelopeCommercial.Mono = envelopeCommercial.Total;
                        }
                        Statistic.AddCounter(printerDevice, envelopeCommercial);
                        break;
                    case 27: // A4
                        var a4Sheets = new Counter(CounterType.A4Sheets);
                        a4Sheets.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            a4Sheets.Mono = a4Sheets.Total;
                        }
                        Statistic.AddCounter(printerDevice, a4Sheets);
                        break;
                    case 25: // A4
                    case 910: // Letter
                        var a4Pages = new Counter(CounterType.BlackAndWhitePagesA4);
                        a4Pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            a4Pages.Mono = a4Pages.Total;
                        }
                        Statistic.AddCounter(printerDevice, a4Pages);
                        break;
                    case 46: // Ledger
                        var ledger = new Counter(CounterType.Ledger);
                        ledger.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            ledger.Mono = ledger.Total;
                        }
                        Statistic.AddCounter(printerDevice, ledger);
                        break;
                    case 45: // Legal
                    case 100: // Legal
                    case 899: // Forio
                        var legal = new Counter(CounterType.Legal);
                        legal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            legal.Mono = legal.Total;
                        }
                        Statistic.AddCounter(printerDevice, legal);
                        break;
                    case 890: // Statement
                        var statement = new Counter(CounterType.Statement);
                        // The counter is newly created, so the += adds the reply to the counter's
                        // starting Total.
                        statement.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            statement.Mono = statement.Total;
                        }
                        Statistic.AddCounter(printerDevice, statement);
                        break;
                    case 891: // Executive
                        var executiveLetter = new Counter(CounterType.ExecutiveLetter);
                        executiveLetter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            executiveLetter.Mono = executiveLetter.Total;
                        }
                        Statistic.AddCounter(printerDevice, executiveLetter);
                        break;
                    case 2:  // Letter
                    case 892: // Letter
                        var letterPages = new Counter(CounterType.BlackAndWhitePagesLetter);
                        letterPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            letterPages.Mono = letterPages.Total;
                        }
                        Statistic.AddCounter(printerDevice, letterPages);
                        break;
                    case 3: // JIS B4
                    case 909: // JIS B4
                        var b4Pages = new Counter(CounterType.BlackAndWhitePagesB4);
                        b4Pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            b4Pages.Mono = b4Pages.Total;
                        }
                        Statistic.AddCounter(printerDevice, b4Pages);
                        break;
                    case 1: // B5
                    case 895: // B5
                        var b5Pages = new Counter(CounterType.B5);
                        b5Pages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            b5Pages.Mono = b5Pages.Total;
                        }
                        Statistic.AddCounter(printerDevice, b5Pages);
                        break;
                    case 903: // Envelope Monarch
                        var envelopeMonarch = new Counter(CounterType.EnvelopeMonarch);
                        envelopeMonarch.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                        if (!printerDevice.IsColor)
                        {
                            envelopeMonarch.Mono = envelopeMonarch.Total;
                        }
                        Statistic.AddCounter(printerDevice, envelopeMonarch);
                        break;
                    // Codes with no case here produce no counter, and their pages are not counted
                    // in any per-size total.
                    default:
                        break;
                }
            }
        }
    }    
}
