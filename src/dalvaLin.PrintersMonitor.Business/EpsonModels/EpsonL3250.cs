/*
 * Reads an ink-tank model over SNMP. Capability flags are fixed, and firmware and serial number
 * are read directly from the enterprise subtree under 1.3.6.1.4.1.1248. The base class first
 * builds the supply list, which LoadSuppliesList then corrects: for each of the four inks it
 * re-reads the description and level from standard Printer-MIB supply rows 1 to 4 and rewrites the
 * colorant name in capitalized form. Counters combine EpsonDefaultEngine's list with one AllPages
 * counter whose mono share is total minus color.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonL3250 : EpsonStatistics
{
     public EpsonL3250(PrinterDevice printerDevice)
     {
          Printer = printerDevice;

          AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
     }

     public override void GetIsCopier()
     {
          Printer.IsCopier = true;
     }

     public override void GetIsDuplex()
     {
          Printer.IsDuplex = true;
     }

     public override void GetIsColor()
     {
          Printer.IsColor = true;
     }

     public override void GetIsFax()
     {
          Printer.IsFax = true;
     }

     public override void GetIsScan()
     {
          Printer.IsScan = true;
     }

     public override string GetFirmwareVersion()
     {
          // Two values from the same table, index 1 and index 3, are joined by one space. An empty
          // second value leaves a trailing space.
          var version = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", Printer).ToString();
          var subsystemVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", Printer).ToString();
         
          return $"{version} {subsystemVersion}";
     }

     public override string GetSerialNumber()
     {
          var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", Printer).ToString();

          // The raw string passes through the inherited ClearSerialNumber before it is returned.
          return ClearSerialNumber(serialNumber);
     }

     public override void LoadSuppliesList()
     {
          base.LoadSuppliesList();

          // Matching ignores case, so a base entry with colorant "BLACK" or "black" is caught and
          // rewritten as "Black". Entries with any other colorant are left as the base class made
          // them.
          foreach (var supply in Printer.SuppliesList)
          {
               if (supply.ColorantValue.ToLower() == "black")
               {
                    // Row 1 is taken as black, 2 as cyan, 3 as magenta and 4 as yellow. This
                    // mapping is fixed and does not depend on the supply's position in the list.
                    supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", Printer).ToString();
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", Printer);
                    supply.ColorantValue = "Black";
               }
               else if (supply.ColorantValue.ToLower() == "cyan")
               {
                    supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", Printer).ToString();
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", Printer);
                    supply.ColorantValue = "Cyan";
               }
               else if (supply.ColorantValue.ToLower() == "magenta")
               {
                    supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", Printer).ToString();
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", Printer);
                    supply.ColorantValue = "Magenta";
               }
               else if (supply.ColorantValue.ToLower() == "yellow")
               {
                    supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", Printer).ToString();
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", Printer);
                    supply.ColorantValue = "Yellow";
               }
          }
     }

     public override void LoadCountersList()
     {
          // The default engine fills the counter list first, and the AllPages counter built below
          // is added to it.
          new EpsonDefaultEngine(Printer).LoadCountersList();

          var total = new Counter(CounterType.AllPages)
          {
               Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", Printer),
               Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", Printer)
          };
          // With Total 500 and Color 120, Mono becomes 380.
          total.Mono = total.Total - total.Color;
          Statistic.AddCounter(Printer, total);
     }
}
