/*
 * Reads usage counters for one Konica Minolta device over SNMP and records each in the device's
 * statistics through Statistic.AddCounter. The constructor keeps the device in the inherited
 * printerDevice field, and every SnmpHelper read in LoadCountersList targets that field. Each
 * block builds a fresh Counter of one type, fills it from one or more OIDs and hands it over. The
 * blocks do not depend on each other, so their order only decides the order in which counters are
 * added.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

/// <summary>
/// Read counters for Konica Minolta device models Bizhub C227, C287, C368, C558, C658, C754e, C458, C558.
/// </summary>
public class Konica28bw4 : KonicaStatistics
{
  /// <summary>
  /// The device must be stored in the inherited field here, because LoadCountersList reads every
  /// OID through it.
  /// </summary>
  public Konica28bw4(PrinterDevice printerDevice)
  {
    this.printerDevice = printerDevice;

    AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
  }

  /// <summary>
  /// Read counters.
  /// </summary>
  public override void LoadCountersList()
  {
    // The overall total comes from the inherited OidGeneral and is recorded without a mono/color
    // split.
    Counter counter = new Counter(CounterType.Total);
    counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

    // The bool returned by AddCounter is ignored here, unlike in Konica42BW, where it decides a
    // fallback.
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Printed);
    // In this table the second-to-last index picks mono (.1) or color (.2), and the last index
    // picks printed (.2) or copied (.1). Total is their sum, so 1200 mono plus 300 color gives
    // 1500.
    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
    counter.Total = counter.Mono + counter.Color;

    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Copied);  // Copy - Copy - Copy.
    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);
    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
    counter.Total = counter.Mono + counter.Color;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Duplex);
    // Two OIDs are added onto the new counter's Total rather than split into mono and color, so
    // Duplex holds only the combined reading.
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printerDevice);
    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Scan);
    // This uses the same mono/color layout as the printed block, but in the .7 column: a trailing
    // .2 feeds Scan and a trailing .1 feeds ScanDuplex.
    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printerDevice);
    counter.Total = counter.Mono + counter.Color;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.ScanDuplex);
    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);
    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printerDevice);
    counter.Total = counter.Mono + counter.Color;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Fax);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Received);
    // From here through Pages, the consecutive rows .14 to .23 of one table each map to one
    // counter type and fill Total only.
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Print);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Copy);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.16", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Scanned);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.17", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.ScanSent);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.18", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.ScanDeleted);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.19", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.ScanReceived);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.20", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.ColorPages);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.21", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.PrintJobs);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.22", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Pages);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.23", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.JobsCopyPrint);
    // The two job counters come from a different table, columns .5 and .6 at index .1.
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.ScanJobs);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
    Statistic.AddCounter(printerDevice, counter);
  }
}
