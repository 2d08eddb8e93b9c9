/*
 * Reads four counters for a Konica device from OIDs under the 2590 enterprise prefix, not the
 * 18334 prefix used by the other Konica classes. Each value fills Total, and every counter except
 * FaxPages also copies it into Mono. Supplies are left entirely to the base implementation.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

public class Konica3 : KonicaStatistics
{
  public Konica3(PrinterDevice printerDevice)
  {
    this.printerDevice = printerDevice;
    AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
  }

  /// <summary>
  /// Read counters
  /// </summary>
  public override void LoadCountersList()
  {
    Counter counter = new Counter(CounterType.Total);
    counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
    // Mono copies Total, so the device is counted as mono only.
    counter.Mono = counter.Total;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.PrintedPages);
    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2590.1.1.1.5.7.2.1.2.1.1", printerDevice);
    counter.Total = counter.Mono;
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Fax);
    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2590.1.1.1.5.7.2.1.3.1.1", printerDevice);
    counter.Total = counter.Mono;
    Statistic.AddCounter(printerDevice, counter);



    counter = new Counter(CounterType.FaxPages);
    // FaxPages sets only Total and leaves Mono unset.
    counter.Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.2590.1.1.1.5.7.2.1.5.1.1", printerDevice);
    Statistic.AddCounter(printerDevice, counter);
  }

  public override void LoadSuppliesList()
  {
    // There is no model-specific handling; supplies come from the base implementation.
    base.LoadSuppliesList();
  }
}
