/*
 * Describes one printer model to the statistics pipeline. The constructor binds the PrinterDevice
 * that every other member reads and writes, and the capability overrides set fixed flags on it.
 * Firmware and serial number come from a freshly built EpsonDefaultEngine. Supplies are built here
 * rather than through the base class: four ink entries from Printer-MIB supply rows 1 to 4, and
 * one bypass tray entry from the private enterprise subtree under 1.3.6.1.4.1.1248. Counters start
 * from the default engine's list and then gain one AllPages counter whose mono part is derived.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonL15160 : EpsonStatistics
{
     /// <summary>
     /// Printer must be assigned before the log line, because the message reads its Manufacturer,
     /// Model and resolved address.
     /// </summary>
     public EpsonL15160(PrinterDevice printerDevice)
     {
          Printer = printerDevice;

          AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
     }

     /// <summary>
     /// The capability flags are fixed for this model: each override assigns a constant instead of
     /// querying the device.
     /// </summary>
     public override void GetIsCopier()
     {
          Printer.IsCopier = true;
     }

     public override void GetIsFax()
     {
          Printer.IsFax = true;
     }

     public override void GetIsColor()
     {
          Printer.IsColor = true;
     }

     public override void GetIsDuplex()
     {
          Printer.IsDuplex = true;
     }

     public override void GetIsScan()
     {
          Printer.IsScan = true;
     }

     public override string GetFirmwareVersion() => new EpsonDefaultEngine(Printer).GetFirmwareVersion();

     public override string GetSerialNumber()
     {
          return new EpsonDefaultEngine(Printer).GetSerialNumber();
     }

     public override void LoadSuppliesList()
     {
          // Each ink entry pairs column 6 (description) and column 9 (level) of the standard
          // Printer-MIB supplies table at the same index. StatusRemain copies the raw level, and
          // MaxCapacity gets the same -2 that these models give supplies.
          var level = new Supply(SupplyType.InkCartridge);
          level.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", Printer).ToString();
          level.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", Printer);
          level.MaxCapacity = -2;
          level.StatusRemain = level.Level;
          level.ColorantValue = "Black";
          Statistic.AddSupply(Printer, level);

          var level2 = new Supply(SupplyType.InkCartridge);
          level2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", Printer).ToString();
          level2.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", Printer);
          level2.MaxCapacity = -2;
          level2.StatusRemain = level2.Level;
          level2.ColorantValue = "Cyan";
          Statistic.AddSupply(Printer, level2);

          var level3 = new Supply(SupplyType.InkCartridge);
          level3.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", Printer).ToString();
          level3.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", Printer);
          level3.MaxCapacity = -2;
          level3.StatusRemain = level3.Level;
          level3.ColorantValue = "Magenta";
          Statistic.AddSupply(Printer, level3);

          var level4 = new Supply(SupplyType.InkCartridge);
          level4.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", Printer).ToString();
          level4.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", Printer);
          level4.MaxCapacity = -2;
          level4.StatusRemain = level4.Level;
          level4.ColorantValue = "Yellow";
          Statistic.AddSupply(Printer, level4);

          // The tray entry reads both of its values from the enterprise subtree instead of the
          // Printer-MIB. It uses "NoApply" as its colorant.
          var bypass = new Supply(SupplyType.BypassTray);
          bypass.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.18.1.5", Printer).ToString();
          bypass.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", Printer);
          bypass.MaxCapacity = -2;
          bypass.StatusRemain = bypass.Level;
          bypass.ColorantValue = "NoApply";
          // PartNumber is the text that starts four characters after the last "dge", trimmed. For
          // "Ink Cartridge T123", "dge" sits at index 6, so the cut starts at 10 and yields
          // "T123". With no match the start is -1 + 4 = 3. Math.Min keeps the start within the
          // string, so a short description gives an empty part number instead of throwing.
          bypass.PartNumber = bypass.Description.Substring(System.Math.Min(bypass.Description.LastIndexOf("dge") + 4, bypass.Description.Length)).Trim();

          Statistic.AddSupply(Printer, bypass);
     }

     public override void LoadCountersList()
     {
          // The default engine's counters are loaded first, and the AllPages counter below is
          // added alongside them.
          new EpsonDefaultEngine(Printer).LoadCountersList();

          var total = new Counter(CounterType.AllPages);
          total.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", Printer);
          total.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", Printer);
          // Mono is not read from the device but derived: a total of 1000 with 400 color pages
          // gives 600 mono.
          total.Mono = total.Total - total.Color;
          Statistic.AddCounter(Printer, total);
     }
}
