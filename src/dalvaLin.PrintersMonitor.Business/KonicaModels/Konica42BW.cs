/*
 * Reads counters for a mono Konica device by summing several per-row OIDs into single totals, each
 * copied into Mono. Three duplex impression counters are tried in turn. A jobs counter is read and
 * added only when Statistic.AddCounter accepted none of them.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

/// <summary>
/// Read counters for Konica Minolta device models Bizhub C227, C287, C368, C558, C658, C754e, C458, C558.
/// </summary>
public class Konica42BW : KonicaStatistics
{
  public Konica42BW(PrinterDevice printerDevice)
  {
    // This is set before the debug line, so the log reports "Konica Minolta".
    printerDevice.Manufacturer = "Konica Minolta";
    this.printerDevice = printerDevice;

    AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
  }

  /// <summary>
  /// Read counters.
  /// </summary>
  public override void LoadCountersList()
  { 
    // The general total is stored without a Mono copy.
    Counter counter = new Counter(CounterType.Total);
    counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Printed);
    // Four rows (.1 to .4 at the second-to-last index) are summed, so 100 + 20 + 0 + 5 gives 125.
    // The copied block uses the same rows with a trailing .1 instead of .2.
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice);
    counter.Mono = counter.Total;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Copied);  // Copy - Copy - Copy.
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
    counter.Mono = counter.Total;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Duplex);
    // Here += adds one reading onto the new counter's Total. Duplex, Scan, ScanDuplex, ScanMono
    // and ScanJobs each take a single OID this way.
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1", printerDevice);
    counter.Mono = counter.Total;
    Statistic.AddCounter(printerDevice, counter);

    // This becomes true if AddCounter reports success for any of the three duplex impression
    // counters.
    bool found = false;

    counter = new Counter(CounterType.DuplexImpressionsMono);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printerDevice);
    if (Statistic.AddCounter(printerDevice, counter))
    {
      found = true;
    }

    counter = new Counter(CounterType.DuplexImpressionsColor);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice);
    if (Statistic.AddCounter(printerDevice, counter))
    {
      found = true;
    }

    counter = new Counter(CounterType.DuplexImpressionColor);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice);
    if (Statistic.AddCounter(printerDevice, counter))
    {
      found = true;
    }

    // The jobs reading is used only as a fallback when all three duplex counters were rejected.
    if (!found)
    {
      counter = new Counter(CounterType.JobsCopyPrint);
      // The response is parsed as text, and a reply that is not numeric adds no counter.
      if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printerDevice).ToString(), out var iRec))
      {
        if (iRec > 0)  // Can't be negative BWT836_42298.prn
        {
          counter.Total = iRec;
          Statistic.AddCounter(printerDevice, counter);
        }
      }
    }

    // Fax is a single reading and gets no Mono copy, unlike the counters around it.
    counter = new Counter(CounterType.Fax);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Scan);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
    counter.Mono = counter.Total;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.ScanDuplex);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);
    counter.Mono = counter.Total;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.ScanMono);
    // ScanMono comes from the .3.1.8 table, not from the .2.2.1.7 rows used for Scan and
    // ScanDuplex.
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.8.1", printerDevice);
    counter.Mono = counter.Total;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.ScanJobs);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
    counter.Mono = counter.Total;
    Statistic.AddCounter(printerDevice, counter);
  }
}
