/*
 * Trims the shared engine's counter list for this press and derives an engine-cycles counter from
 * two of the remaining counters. Non-detail toner supplies are renamed as primary-unit cartridges
 * named after their colorant.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
   public class KonicaMinoltaAccurioPrintC2060L : KonicaStatistics
   {

      public KonicaMinoltaAccurioPrintC2060L(Monitor.Business.PrinterDevice printerDevice)
      {
         this.printerDevice = printerDevice;
         FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
      }
      public override void LoadCountersList()
      {
         new KonicaDefaultEngine(printerDevice).LoadCountersList();

         // Loops over a copy so the three printed-pages counter types can be removed from the live
         // list; every matching counter is removed, not just the first.
         foreach (var c in new List<Counter>(this.printerDevice.CountersList))
         {
            if (c.Type == CounterType.PrintNumberOfPagesPrintedMono || c.Type == CounterType.PrintNumberOfPagesPrintedColor || c.Type == CounterType.PrintNumberOfPagesPrintedSingleSided)
               printerDevice.CountersList.Remove(c);
         }

         var cEnginePaper = this.printerDevice.CountersList.Find(x => x.Type == CounterType.CopierImpressionsTotalMono);
         var cImpressao = this.printerDevice.CountersList.Find(x => x.Type == CounterType.DeviceTotalImpressions);

         // For example, 20000 impressions minus 5000 copier mono gives 15000 engine cycles, stored
         // in both Total and Color. There is no try block here, so both counters must exist after
         // the engine load; otherwise the subtraction throws out of the method.
         var value = cImpressao.Total - cEnginePaper.Total;
         var cEngineToner = new Counter(CounterType.EngineCyclesTotal);
         cEngineToner.Total = value;
         cEngineToner.Color = value;
         Statistic.AddCounter(this.printerDevice, cEngineToner);
      }

      public override void LoadSuppliesList()
      {
         base.LoadSuppliesList();

         foreach (var x in printerDevice.SuppliesList)
         {
            if (x.Type == SupplyType.Toner)
            {
               if (!x.Description.ToLower().Contains("detail"))
               {
                  // For example, a colorant of "Cyan" gives "Primary Unit Cyan"; the original
                  // description is discarded.
                  x.Description = "Primary Unit " + x.ColorantValue;
                  x.Type = SupplyType.TonerCartridge;
               }
            }
         }
      }
   }
}
