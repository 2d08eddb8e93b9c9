/*
 * Reads a fixed set of page, copy, print, scan and sheet counters from the device over SNMP and
 * records each one with Statistic.AddCounter, then walks a ten-row paper-size table to add one
 * counter per recognised size code. The constructor stores the device, and LoadCountersList then
 * reads the values in a fixed order. Each reading gets its own new Counter, so a counter already
 * handed to AddCounter is not changed afterwards. The three scan counters set a flag that decides
 * whether a fallback Digitalization reading is tried. Supplies are loaded by the inherited
 * implementation.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels;

/// <summary>
/// Counter reader for the Minolta282. It reads fixed SNMP OIDs and a ten-row paper-size table, and
/// adds each counter to Statistic under device printerDevice.
/// </summary>
public class Minolta282 : KonicaStatistics
{
    /// <summary>
    /// Keeps the device that every later SNMP call and AddCounter call in this class uses.
    /// </summary>
    public Minolta282(PrinterDevice printerDevice)
    {
        // printerDevice must be set before the log line below, which reads its manufacturer, model and
        // resolved address.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Makes one SNMP GET per value, or several for summed values, and passes each result to
    /// Statistic.AddCounter keyed by printerDevice. The counter variable is reassigned to a fresh
    /// Counter before each reading, so reordering blocks does not change earlier results.
    /// </summary>
    public override void LoadCountersList()
    {
        // OidGeneral is inherited from KonicaStatistics. Only Total is set here, so Mono keeps its
        // default for this counter and for ClicksAdf below.
        var counter = new Counter(CounterType.PagesPrints)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.ClicksAdf)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice)
        };
        Statistic.AddCounter(printerDevice, counter);

        #region Copies
        //Copiadora BN (Porta de interface 1)
        counter = new Counter(CounterType.CopyMono)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice)
        };
        // Mono is copied from Total after construction, so the counter carries the same count in
        // both fields.
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
        //Copiadora Colors (Porta de interface 1)
        counter = new Counter(CounterType.CopyColor)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
        #endregion

        #region Prints
        //Impressoras BN (Porta Rede)
        counter = new Counter(CounterType.PrintsNetMono)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        //Impressoras Colors (Porta Rede)
        counter = new Counter(CounterType.PrintsNetColor)
        {
            Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        // Becomes true when AddCounter returns true for any of the three scan counters below. It
        // decides whether the Digitalization fallback runs.
        bool isFullFunction = false;

        #region Scanned
        //Varredura (Porta interna)
        counter = new Counter(CounterType.ImagesScanned)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printerDevice)
        };
        // All three scan reads happen whatever the earlier results were. A single true return from
        // AddCounter is enough to set the flag, and later false returns do not clear it.
        if (Statistic.AddCounter(printerDevice, counter))
        {
            isFullFunction = true;
        }

        //Varredura-Fax (Porta interna)
        counter = new Counter(CounterType.ImagesFaxScanned)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice)
        };
        if (Statistic.AddCounter(printerDevice, counter))
        {
            isFullFunction = true;
        }

        //Varredura-PaperButler (Porta interna)
        counter = new Counter(CounterType.ImagesPaperButlerScanned)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice)
        };
        if (Statistic.AddCounter(printerDevice, counter))
        {
            isFullFunction = true;
        }
        #endregion

        // The fallback runs only when none of the three scan counters was accepted. It uses
        // GetResponse instead of GetResponseInt32 and parses the text. If the parse fails or the
        // value is 0 or negative, no Digitalization counter is added. For example, a reply of
        // "1234" adds Total 1234, and a reply of "0" adds nothing.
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

        //Folhas
        counter = new Counter(CounterType.SheetsPrint)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice),
        };
        // Total is the sum of four reads whose OIDs differ only in the second-to-last arc (1 to 4)
        // and all end in arc 2. For example, 100 + 20 + 0 + 5 gives 125, and Mono then mirrors
        // that value.
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        // Uses the same four rows as SheetsPrint, but with last arc 1 instead of 2.
        counter = new Counter(CounterType.SheetsCopy)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice) +
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        #region Tamanhos
        // Declared outside the loop and overwritten on each row, so it holds only the current
        // row's size code.
        int size = 0;
        // Only rows 1 to 10 are queried, so any further table rows are never read. A row whose
        // code matches no case adds no counter, which means between zero and ten size counters are
        // added.
        for (int i = 1; i <= 10; i++)
        {
            // Column 4 (arc 4 before ".1." + i) gives the size code, and column 5 of the same row
            // index gives its count. For example, with i = 3, a reply of 260 from ".4.1.4.1.3"
            // leads to reading ".4.1.5.1.3" as the Size_A3 total.
            var response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1." + i, printerDevice);
            if (Int32.TryParse(response.ToString(), out size))
            {
                // Codes are matched exactly. Each matched case makes a second GET for the count,
                // so a matched row costs two queries and an unmatched row costs one.
                switch (size)
                {
                    case 1:
                        //SRA3
                        counter = new Counter(CounterType.Size_SRA3)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 260:
                        //A3
                        counter = new Counter(CounterType.Size_A3)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 259:
                        //A4
                        counter = new Counter(CounterType.Size_A4)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 261:
                        //A5
                        counter = new Counter(CounterType.Size_A5)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 516:
                        //Letter 
                        counter = new Counter(CounterType.Size_21x28)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 517:
                        //Legal 
                        counter = new Counter(CounterType.Size_Folio)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 1541:
                        //B4
                        counter = new Counter(CounterType.Size_B4)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 1540:
                        //B5
                        counter = new Counter(CounterType.Size_B5)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 1551:
                        counter = new Counter(CounterType.Size_Postcard)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 1547:
                        counter = new Counter(CounterType.Size_B4Long_20x16)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 1559:
                        //otherSize / SpecialsSized
                        counter = new Counter(CounterType.Size_OtherSize_SpecialSize)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                    case 1553:
                        //B3
                        counter = new Counter(CounterType.Size_B3)
                        {
                            Total = response = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, printerDevice)
                        };
                        counter.Mono = counter.Total;
                        Statistic.AddCounter(printerDevice, counter);
                        break;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Uses the inherited supply loading without any model-specific adjustment.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
