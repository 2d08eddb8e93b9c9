/*
 * Gathers one device's data over SNMP and writes it onto the PrinterDevice kept by the
 * constructor, so every later call reads and changes that same object. The capability flags are
 * set to true without asking the device. The firmware text joins two vendor-table values. Counters
 * come from two shared engines and then six Total/Mono/Color triples. Supplies are first filled by
 * base.LoadSuppliesList and then edited in place: the cartridges and two named parts get part
 * numbers, and some supplies are given a new type.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
public class HPPageWideColorMFPE58650 : HPStatistics
{
  /// <summary>
  /// Keeps the device in the inherited field that every override reads and writes; the debug line
  /// only logs which device is being read.
  /// </summary>
  public HPPageWideColorMFPE58650(PrinterDevice printerDevice)
  {
    this.printerDevice = printerDevice;
    AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
  }

  /// <summary>
  /// The five capability overrides set their flag to true unconditionally, so any device handled
  /// here is reported as copier, fax, color, duplex and scanner whatever it really supports.
  /// </summary>
  public override void GetIsCopier()
  {
    printerDevice.IsCopier = true;
  }

  public override void GetIsFax()
  {
    printerDevice.IsFax = true;
  }

  public override void GetIsColor()
  {
    printerDevice.IsColor = true;
  }

  public override void GetIsDuplex()
  {
    printerDevice.IsDuplex = true;
  }

  public override void GetIsScan()
  {
    printerDevice.IsScan = true;
  }

  public override string GetFirmwareVersion()
  {
    try
    {
      // Each response goes through HexToString and loses its first two characters, and the two
      // parts are joined with "¬", the .5.0 value first. A converted value shorter than two
      // characters makes Remove throw, and any exception, including a failed query, returns an
      // empty string.
      return this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2) + "¬" + this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
    }
    catch
    {
      return string.Empty;
    }
  }

  public override void LoadCountersList()
  {
    // The two shared engines add their counters before the six below, so the model-specific
    // counters are added last.
    new HPDefaultModel(printerDevice).LoadCountersList();
    new HPDuplexEngine(printerDevice).LoadCountersList();
    // Each counter reads three OIDs that differ only in the column before the counter index: 13
    // for Total, 1 for Mono and 2 for Color. Total is read from the device, not computed as Mono
    // plus Color.
    Counter counter1 = new Counter(CounterType.BlackWhiteA4SizePages);
    counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", printerDevice);
    counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", printerDevice);
    counter1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter1);
    Counter counter2 = new Counter(CounterType.PrintA3);
    counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", printerDevice);
    counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", printerDevice);
    counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter2);
    Counter counter3 = new Counter(CounterType.ScannedPages);
    counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", printerDevice);
    counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", printerDevice);
    counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter3);
    Counter counter4 = new Counter(CounterType.P2PTransmittedPages);
    counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", printerDevice);
    counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", printerDevice);
    counter4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter4);
    Counter counter5 = new Counter(CounterType.TransmittedPages);
    counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", printerDevice);
    counter5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", printerDevice);
    counter5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter5);
    Counter counter6 = new Counter(CounterType.Jobs);
    counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", printerDevice);
    counter6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", printerDevice);
    counter6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", printerDevice);
    Statistic.AddCounter(printerDevice, counter6);
  }

  public override void LoadSuppliesList()
  {
    base.LoadSuppliesList();
    foreach (Supply supplies in printerDevice.SuppliesList.Where((Func<Supply, bool>) (c => true)))
    {
      // For each of the four cartridge colors, the part number is first overwritten with the raw
      // text of entry 1 to 4 of one SNMP table and then cut down by GetPartNumberOnSupply.
      // ColorantValue is lower-cased before the match, so "Black" and "BLACK" both match.
      if (supplies.Type == SupplyType.Cartridge && supplies.ColorantValue.ToLower().Equals("black"))
      {
        supplies.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
        supplies.PartNumber = this.GetPartNumberOnSupply(supplies);
      }
      if (supplies.Type == SupplyType.Cartridge && supplies.ColorantValue.ToLower().Equals("cyan"))
      {
        supplies.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
        supplies.PartNumber = this.GetPartNumberOnSupply(supplies);
      }
      if (supplies.Type == SupplyType.Cartridge && supplies.ColorantValue.ToLower().Equals("magenta"))
      {
        supplies.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
        supplies.PartNumber = this.GetPartNumberOnSupply(supplies);
      }
      if (supplies.Type == SupplyType.Cartridge && supplies.ColorantValue.ToLower().Equals("yellow"))
      {
        supplies.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
        supplies.PartNumber = this.GetPartNumberOnSupply(supplies);
      }
      if (supplies.Description.ToLower().Contains("unid. coleta tinta"))
      {
        // Drops the first 22 characters of the response; there is no try here, so a shorter
        // response throws out of LoadSuppliesList.
        supplies.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString().Remove(0, 22);
        supplies.Type = SupplyType.MaintenanceTank;
      }
      if (supplies.Description.ToLower().Contains("kit aliment. documentos"))
      {
        supplies.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString().Remove(0, 25);
        // Keeps what follows the first 'H' plus one more character, then trims. For "ab H XY",
        // IndexOf is 3 and Substring(5) gives "XY". With no 'H', IndexOf is -1 and only the first
        // character is dropped.
        supplies.PartNumber = supplies.PartNumber.Substring(supplies.PartNumber.IndexOf('H') + 2).Trim();
        supplies.Type = SupplyType.Kit;
      }
    }
    // Runs after all part numbers are set and marks as Kit every supply whose lower-cased
    // description has either phrase, which also covers "limpar cilindros do alim" entries not
    // retyped above.
    foreach (Supply supply in printerDevice.SuppliesList)
    {
      if (supply.Description.ToLower().Contains("kit aliment") || supply.Description.ToLower().Contains("limpar cilindros do alim"))
        supply.Type = SupplyType.Kit;
    }
  }

  /// <summary>
  /// Returns the text after the first '(' with every ')' turned into a space, then trimmed, so "Ink
  /// (X1)" gives "X1". Without a '(' IndexOf is -1, so the whole string is kept apart from the ')'
  /// replacement.
  /// </summary>
  private string GetPartNumberOnSupply(Supply supply)
  {
    return supply.PartNumber.Substring(supply.PartNumber.IndexOf('(') + 1).Replace(')', ' ').Trim();
  }
}
