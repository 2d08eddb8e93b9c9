/*
 * Model profile that reads the serial number directly and reworks both lists the base machinery
 * produces. Supplies from the base class keep their entries but get their levels re-read from
 * Printer-MIB rows 1 to 4 when description and colorant agree. Counters from EpsonDefaultEngine
 * have OnePagesOverall entries retyped to AllPagesOverall. An AllPages counter is then either
 * updated in place or added, with mono derived as total minus color.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonL4160 : EpsonStatistics
{
     public EpsonL4160(PrinterDevice printerDevice)
     {
          Printer = printerDevice;

          AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
     }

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


     public override string GetSerialNumber()
     {
          var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", Printer).ToString();
          // The inherited ClearSerialNumber post-processes the raw value before it is returned.
          serialNumber = ClearSerialNumber(serialNumber);

          return serialNumber;
     }

     public override void LoadSuppliesList()
     {
          base.LoadSuppliesList();

          foreach (var supply in Printer.SuppliesList)
          {
               // Both tests must pass. The description is lowercased but the colorant is compared
               // exactly, so a colorant of "Black" does not match and that entry keeps its base
               // level. A matched entry also gets MaxCapacity -2, while its description and
               // colorant stay unchanged.
               if (supply.Description.ToLower().Contains("black ink") && supply.ColorantValue == "black")
               {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", Printer);
                    supply.MaxCapacity = -2;
               }

               // These are separate ifs rather than else-ifs, but one entry can satisfy at most
               // one of them, since each requires a different colorant value.
               if (supply.Description.ToLower().Contains("cyan ink") && supply.ColorantValue == "cyan")
               {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", Printer);
                    supply.MaxCapacity = -2;
               }

               if (supply.Description.ToLower().Contains("magenta ink") && supply.ColorantValue == "magenta")
               {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", Printer);
                    supply.MaxCapacity = -2;
               }

               if (supply.Description.ToLower().Contains("yellow ink") && supply.ColorantValue == "yellow")
               {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", Printer);
                    supply.MaxCapacity = -2;
               }
          }
     }

     public override void LoadCountersList()
     {
          new EpsonDefaultEngine(Printer).LoadCountersList();

          // Retyping happens in place, so Total, Mono and Color of those counters are kept under
          // the new type.
          foreach (var counter in Printer.CountersList)
          {
               if (counter.Type == CounterType.OnePagesOverall)
               {
                    counter.Type = CounterType.AllPagesOverall;
               }
          }

          // Both values are read once, before the list is searched, and reused for every AllPages
          // counter found.
          var totalValue = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", Printer);
          var colorValue = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", Printer);

          var flag = Printer.CountersList.Exists(counter => counter.Type == CounterType.AllPages);
          // Every AllPages counter in the list is overwritten, not just the first, and a new one
          // is added only when none exists. For example, Total 2000 and Color 750 give Mono 1250
          // in either branch.
          if (flag)
          {
               foreach (var counter in Printer.CountersList)
               {
                    if (counter.Type == CounterType.AllPages)
                    {
                         counter.Total = totalValue;
                         counter.Color = colorValue;
                         counter.Mono = totalValue - colorValue;
                    }
               }
          }
          else
          {
               var countersList = new Counter(CounterType.AllPages);
               countersList.Total = totalValue;
               countersList.Color = colorValue;
               countersList.Mono = totalValue - colorValue;
               Statistic.AddCounter(Printer, countersList);
          }
     }
}
