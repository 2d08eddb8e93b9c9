/*
 * Builds usage counters and supply entries for one device model by reading SNMP values from the
 * device passed to the constructor. The constructor stores that device in the inherited
 * printerDevice field, and every later method reads or changes that same object. The GetIs*
 * overrides set capability flags without querying the device. LoadCountersList reads fixed totals,
 * then walks an indexed per-paper-size table and turns each recognised size code into a counter.
 * LoadSuppliesList reuses another model's supply loader on the same device, then trims and adjusts
 * its result.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

/// <summary>
/// MFC9320
/// </summary>
public class MFC9320 : BrotherStatistics
{
    /// <summary>
    /// Intitializes the <see cref="PrinterDevice"/>
    /// </summary>
    /// <param name="printerDevice"></param>
    public MFC9320(PrinterDevice printerDevice)
    {
        // Later methods use this field for every SNMP read and write their results into it, so it
        // must be set before any of them is called.
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Marks the device as a copier
    /// </summary>
    public override void GetIsCopier()
    {
        // Each GetIs* override sets its flag to true regardless of what the device reports.
        // LoadCountersList reads IsColor, so whether GetIsColor ran before it decides if per-size
        // counters get Mono filled.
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
    /// Loads the <seealso cref="Counter"/>s list according to the <seealso cref="PrinterDevice"/>'s manufacturer and model
    /// </summary>
    public override void LoadCountersList()
    {
        // The value at the base-class OidGeneral is stored as the scan total, with no Color or
        // Mono split.
        var generalCounter = new Counter(CounterType.ScanTotal)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };
        Statistic.AddCounter(printerDevice, generalCounter);

        // Total, Color and Mono are three separate reads from neighbouring OIDs, so they are not
        // checked to add up.
        var printTotal = new Counter(CounterType.PrintTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice)
        };
        Statistic.AddCounter(printerDevice, printTotal);

        var copyTotal = new Counter(CounterType.CopyTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice)
        };
        // The copy total is the sum of three OIDs; for example, replies of 100, 20 and 5 give
        // Total 125.
        copyTotal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
        copyTotal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
        Statistic.AddCounter(printerDevice, copyTotal);

        // The fax counter reads its Total, Color and Mono values from three OIDs in the same table
        // as the print total.
        var faxTotal = new Counter(CounterType.FaxTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice)
        };
        Statistic.AddCounter(printerDevice, faxTotal);

        var totalImpressions = new Counter(CounterType.Impressions)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice)
        };
        // A Total of zero or less is replaced by a read from a second OID. Color and Mono keep
        // their first readings, so after the fallback they may no longer match Total.
        if (totalImpressions.Total <= 0)
        {
            totalImpressions.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.31.1.3.1", printerDevice);
        }

        // When the device is not flagged as colour, every impression is counted as mono and the
        // Mono value read above is overwritten.
        if (!printerDevice.IsColor)
        {
            totalImpressions.Mono = totalImpressions.Total;
        }
        Statistic.AddCounter(printerDevice, totalImpressions);

        // The first pass counts table rows: it probes indexes 1, 2, 3 and so on, and stops at the
        // first index whose reply text is empty. For example, with rows 1 to 3 filled and row 4
        // empty, the loop ends with accounting at 4. If row 1 is already empty, accounting stays
        // at 1.
        var accounting = 0;
        var response = 0;
        do
        {
            accounting++;
        } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + accounting.ToString(), printerDevice).ToString()));

        // The second pass visits indexes 1 to accounting minus 1, which are the rows the probe
        // found. With accounting at 1 it does nothing. Each row is read again instead of reusing
        // the probe's reply.
        for (var i = 1; i < accounting; i++)
        {
            // The reply at column 2 of the row is parsed as a size code. Replies that are not
            // numeric are skipped, and so are codes that match no case below.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), printerDevice).ToString(), out response))
            {
                // Each matched row reads its page count from column 3 at the same index. For
                // example, if row 2 holds code 27, the value at the column 3 OID ending in .2
                // becomes an A4Sheets counter. Every matching row makes its own counter, so two
                // rows with codes 25 and 910 both add a BlackAndWhitePagesA4 counter.
                switch (response)
                {
                    case 999:
                        // Every case builds its counter the same way: set Total, copy Total into
                        // Mono when the device is not flagged as colour, then pass the counter to
                        // Statistic.AddCounter.
                        var a2Pages = new Counter(CounterType.BlackAndWhitePagesA2)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice)
                        };
                        if (!printerDevice.IsColor)
                        {
                            a2Pages.Mono = a2Pages.Total;
                        }
                        Statistic.AddCounter(printerDevice, a2Pages);
                        break;
                    case 26: // A3
                    case 893: // Executive
                    case 894: // Folio
                        var a3Pages = new Counter(CounterType.BlackAndWhitePagesA3)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice)
                        };
                        if (!printerDevice.IsColor)
                        {
                            a3Pages.Mono = a3Pages.Total;
                        }
                        Statistic.AddCounter(printerDevice, a3Pages);
                        break;
                    case 898: // Envelope Commercial #10
                        var envelopeCommercial = new Counter(CounterType.EnvelopeComercialNumber10)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice)
                        };
                        if (!printerDevice.IsColor)
                        {
                            envelopeCommercial.Mono = envelopeCommercial.Total;
                        }
                        Statistic.AddCounter(printerDevice, envelopeCommercial);
                        break;
                    case 27: // A4
                        var a4Sheets = new Counter(CounterType.A4Sheets)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice)
                        };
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
                        var ledger = new Counter(CounterType.Ledger)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice)
                        };
                        if (!printerDevice.IsColor)
                        {
                            ledger.Mono = ledger.Total;
                        }
                        Statistic.AddCounter(printerDevice, ledger);
                        break;
                    case 45: // Legal
                    case 100: // Legal
                    case 899: // Forio
                        var legal = new Counter(CounterType.Legal)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice)
                        };
                        if (!printerDevice.IsColor)
                        {
                            legal.Mono = legal.Total;
                        }
                        Statistic.AddCounter(printerDevice, legal);
                        break;
                    case 890: // Statement
                        var statement = new Counter(CounterType.Statement);
                        // The counter is newly created, so adding to Total here just puts the
                        // reply on top of the counter's starting value.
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
                    default:
                        break;
                }
            }
        }
    }
    
    /// <summary>
    /// Loads the supply list acording to the device's manufacturer and model
    /// </summary>
    public override void LoadSuppliesList()
    {
        // The other model's loader fills printerDevice.SuppliesList on the shared device object,
        // and the steps below only adjust that list.
        FensaTra.SDK.Setup.AgentSDK.Log.Debug(printerDevice.Model + " using HL3040CN's supplies loader");
        var device = new HL3040CN(printerDevice);
        device.LoadSuppliesList();

        // Matching ignores case but needs a leading space. For example, "Drum Unit" is removed,
        // while "Drum" stays and reaches the capacity step below. The removal runs before the
        // foreach, so the list is not changed while it is being enumerated.
        printerDevice.SuppliesList.RemoveAll(supply => supply.Description.ToLower().Contains(" unit"));

        foreach (var sup in printerDevice.SuppliesList)
        {
            // A description can match both "belt" and "drum", and then the drum read runs last and
            // sets MaxCapacity.
            if (sup.Description.ToLower().Contains("belt"))
            {
                // The SNMP reply is converted with Convert.ToInt32, so the belt's MaxCapacity is
                // taken from the device rather than from the reused loader.
                sup.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1.6", this.PrinterDevice));
            }

            if (sup.Description.ToLower().Contains("drum"))
            {
                sup.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1.7", this.PrinterDevice));
            }
        }
    }

}
