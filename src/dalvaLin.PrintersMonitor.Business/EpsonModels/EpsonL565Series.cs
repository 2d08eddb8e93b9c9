/*
 * Model profile that keeps the base supply list with every MaxCapacity set to -2, reads the serial
 * number without ClearSerialNumber, and builds five counters by hand. The copy, printed-document
 * and OnePagesOverall counters follow one pattern over enterprise table columns 4 (total) and 5
 * (color) at indices 1 to 3. The pages-scanned counter comes from a second table.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonL565Series : EpsonStatistics
{
     public EpsonL565Series(PrinterDevice printerDevice)
     {
          Printer = printerDevice;

          AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
     }

     public override string GetSerialNumber()
     {
          // The value is returned as read, without passing through ClearSerialNumber as the other
          // direct serial reads in these models do.
          return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", Printer).ToString();
     }

     public override void LoadSuppliesList()
     {
          // The base class builds the entries first, and only their MaxCapacity is changed
          // afterwards.
          base.LoadSuppliesList();

          foreach (var supply in Printer.SuppliesList)
          {
               supply.MaxCapacity = -2;
          }
     }

     public override void LoadCountersList()
     {
          var all = new Counter(CounterType.ToalPrintedPages);
          // Only Total is set for this counter, from the inherited OidGeneral; its Mono and Color
          // keep whatever Counter starts with.
          all.Total = SnmpHelper.GetResponseInt32(OidGeneral, Printer);
          Statistic.AddCounter(Printer, all);

          var copyPages = new Counter(CounterType.NumberofCopies);
          copyPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1", Printer);
          // Mono starts as the full total and is reduced only when a positive color count comes
          // back. Total 300 with Color 0 keeps Mono 300; with Color 50 it gives 250.
          copyPages.Mono = copyPages.Total;
          copyPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.1", Printer);
          if (copyPages.Color > 0)
          {
               copyPages.Mono = copyPages.Total - copyPages.Color;
          }
          Statistic.AddCounter(Printer, copyPages);

          var scanReceive = new Counter(CounterType.NumberofPrintedDocuments);
          scanReceive.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2", Printer);
          scanReceive.Mono = scanReceive.Total;
          scanReceive.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.2", Printer);
          if (scanReceive.Color > 0)
          {
               scanReceive.Mono = scanReceive.Total - scanReceive.Color;
          }
          Statistic.AddCounter(Printer, scanReceive);

          var numberPagesPrinting = new Counter(CounterType.OnePagesOverall);
          numberPagesPrinting.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.3", Printer);
          numberPagesPrinting.Mono = numberPagesPrinting.Total;
          numberPagesPrinting.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.3", Printer);
          if (numberPagesPrinting.Color > 0)
          {
               numberPagesPrinting.Mono = numberPagesPrinting.Total - numberPagesPrinting.Color;
          }
          Statistic.AddCounter(Printer, numberPagesPrinting);

          var pagesScanned = new Counter(CounterType.PagesScanned);
          pagesScanned.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", Printer);
          pagesScanned.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", Printer);
          // The subtraction is unconditional here. For a color count of 0 it gives the same Mono
          // as the guarded pattern above.
          pagesScanned.Mono = pagesScanned.Total - pagesScanned.Color;
          Statistic.AddCounter(Printer, pagesScanned);
     }
}
