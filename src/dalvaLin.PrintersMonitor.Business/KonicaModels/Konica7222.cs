/*
 * Reads two counters for a single Konica model and replaces the device's whole counter list with
 * them. It does not add through Statistic.AddCounter as the other Konica classes do, so any
 * counters already on the device are dropped.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels;

using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

/// <summary>
/// Read counters for Bizhub 7222.
/// </summary>
public class Konica7222 : KonicaStatistics
{
  public Konica7222(PrinterDevice printerDevice)
  {
    this.printerDevice = printerDevice;

    AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
  }

  /// <summary>
  /// Read counters.
  /// </summary>
  public override void LoadCountersList()
  {
    List<Counter> countersList = new List<Counter>();

    Counter counter = new Counter();

    counter = new Counter(CounterType.Total);
    // A reply that does not parse as an integer skips the counter, and a parsed value is kept only
    // if it is above zero.
    if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, printerDevice).ToString(), out var total))
    {
      counter.Total = total;
      // Mono copies Total only on devices that are not color; on color devices Mono stays unset.
      if (!printerDevice.IsColor)
      {
        counter.Mono = counter.Total;
      }

      if (counter.Total > 0)
      {
        countersList.Add(counter);
      }
    }

    counter = new Counter(CounterType.Printed);
    if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2364.1.2.3.8.1.1.8.1.1", printerDevice).ToString(), out var impre))
    {
      counter.Total = impre;
      if (!printerDevice.IsColor)
      {
        counter.Mono = counter.Total;
      }

      if (counter.Total > 0)
      {
        countersList.Add(counter);
      }
    }

    // The assignment comes last and always runs, so the list is replaced even when both reads were
    // skipped, which leaves it empty.
    printerDevice.CountersList = countersList;
  }
}
