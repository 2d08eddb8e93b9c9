/*
 * Handles a Konica Minolta model family by letting KonicaDefaultEngine load supplies and counters
 * and then correcting the results. Capabilities are reported as fixed true values rather than read
 * from the device. After the engine loads supplies, some are retyped by keywords in their
 * description. After it loads counters, six counter types are removed and read again from
 * model-specific OIDs, so the engine must run before these corrections.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels;

using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

/// <summary>
/// Read counters for Konica Minolta device models Bizhub C258/258/308, C368/C287/C227, C558/C458/C361, C658, C754e, C759.
/// </summary>
public class Konica28c6e : KonicaStatistics
{
  public Konica28c6e(PrinterDevice printerDevice)
  {
    this.printerDevice = printerDevice;

    AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");

    // This is set after the debug line, so the log still shows the manufacturer the device arrived
    // with.
    printerDevice.Manufacturer = "Konica Minolta";
  }

  /// <summary>
  /// The flag is set unconditionally and no SNMP query is made; the four overrides that follow work
  /// the same way.
  /// </summary>
  public override void GetIsCopier()
  {
    printerDevice.IsCopier = true;
  }

  public override void GetIsDuplex()
  {
    printerDevice.IsDuplex = true;
  }

  public override void GetIsColor()
  {
    printerDevice.IsColor = true;
  }

  public override void GetIsFax()
  {
    printerDevice.IsFax = true;
  }

  public override void GetIsScan()
  {
    printerDevice.IsScan = true;
  }

  /// <summary>
  /// Get firmware version.
  /// </summary>
  /// <returns> Printer firmware version. </returns>
  public override string GetFirmwareVersion()
  {
    // The result is two SNMP readings joined by '¬', so "A" and "B" give "A¬B". The empty initial
    // value is always overwritten.
    string firmware = string.Empty;
    string lex = SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.4", printerDevice).ToString();
    firmware = SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", printerDevice).ToString();
    return $"{lex}¬{firmware}";
  }

  /// <summary>
  /// Get supplies.
  /// </summary>
  public override void LoadSuppliesList()
  {

    // The engine fills printerDevice.SuppliesList, and the loop below then adjusts that list in
    // place.
    new KonicaDefaultEngine(printerDevice).LoadSuppliesList();

    foreach (Supply cs in printerDevice.SuppliesList)
    {
      // The three checks are independent and lowercase the description, so matching ignores case
      // and a later match wins: "Belt Roller" ends as RollerRegistration11x17xLetter. Supplies
      // that match no keyword keep the engine's type.
      if (cs.Description.ToLower().Contains("belt"))
      {
        cs.Type = SupplyType.TransferBelt;
      }

      if (cs.Description.ToLower().Contains("roller"))
      {
        cs.Type = SupplyType.RollerRegistration11x17xLetter;
      }

      if (cs.Description.ToLower().Contains("filter"))
      {
        cs.Type = SupplyType.DVModuleCharger;
      }
    }
  }

  /// <summary>
  /// Read counters.
  /// </summary>
  public override void LoadCountersList()
  {
    new KonicaDefaultEngine(printerDevice).LoadCountersList();

    Counter counter = new Counter();

    // Looping over a ToList copy lets items be removed from CountersList without breaking the
    // enumeration.
    foreach (Counter item in printerDevice.CountersList.ToList())
    {
      // These six types are dropped so that, for them, only the values read below remain.
      if (item.Type == CounterType.Received
            || item.Type == CounterType.Print
            || item.Type == CounterType.Deleted
            || item.Type == CounterType.Copy
            || item.Type == CounterType.Scanned
            || item.Type == CounterType.TotalPages
      )
      {
        printerDevice.CountersList.Remove(item);
      }
    }

    counter = new Counter(CounterType.Received);
    // Rows .1 to .10 of one table are read in turn. Rows .1 to .5 and row .10 restore the six
    // removed types, and the rows in between add job and fax counters.
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.1", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Copy);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.2", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Print);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Scanned);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.4", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.Deleted);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.5", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.JobsPrinted);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.6", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.JobCopiedFromScanner);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.7", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.JobSentFromScanner);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.8", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.FaxSent);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.9", printerDevice);
    Statistic.AddCounter(printerDevice, counter);

    counter = new Counter(CounterType.TotalPages);
    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.10", printerDevice);
    Statistic.AddCounter(printerDevice, counter);
  }
}
