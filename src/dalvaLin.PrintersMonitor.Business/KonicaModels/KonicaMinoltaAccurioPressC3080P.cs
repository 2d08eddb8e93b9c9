/*
 * Reports a color production press with copier, fax and scan off, and builds a labelled multi-part
 * firmware string. Toner supplies from the base load are retyped as cartridges and their leading
 * toner word is removed. An engine-cycles counter is derived from two counters produced by the
 * shared engine. All of these adjustments are made in place on the printerDevice passed to the
 * constructor.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
   public class KonicaMinoltaAccurioPressC3080P : KonicaStatistics
   {

      public KonicaMinoltaAccurioPressC3080P(Monitor.Business.PrinterDevice printerDevice)
      {
         this.printerDevice = printerDevice;
         FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
      }

      public override void GetIsCopier()
      {
         printerDevice.IsCopier = false;
      }

      public override void GetIsFax()
      {
         printerDevice.IsFax = false;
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
         // Problema en RCP, el scanner no se cuenta
         printerDevice.IsScan = false;
         return;
      }

      public override string GetFirmwareVersion()
      {
         try
         {
            // Each part is a fixed label followed by one value from the vendor column, taken from
            // rows 1–5, 10, 11 and 35–37, with the parts joined by '¬'. Any exception returns an
            // empty string rather than a partial result.
            return "Image Control I1 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", printerDevice).ToString() + "¬" +
                "Image Control I2 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", printerDevice).ToString() + "¬" +
                "Image Control I3 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", printerDevice).ToString() + "¬" +
                "Image Control I4 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", printerDevice).ToString() + "¬" +
                "Image Control I5 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.5", printerDevice).ToString() + "¬" +
                "Tonic T " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.10", printerDevice).ToString() + "¬" +
                "Printer Control C " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.11", printerDevice).ToString() + "¬" +
                "Controller P1 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.35", printerDevice).ToString() + "¬" +
                "Controller P2 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.36", printerDevice).ToString() + "¬" +
                "Browser W " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.37", printerDevice).ToString();
         }
         catch
         {
            return "";
         }
      }

      public override void LoadSuppliesList()
      {
         base.LoadSuppliesList();

         // Only the length of this word, five, is used: it is the number of characters cut from
         // the front of each renamed toner description.
         var tonerTag = "toner";

         foreach (var x in printerDevice.SuppliesList.ToList())
         {
            // Only Toner-typed supplies whose description lacks "detail" are changed; every other
            // supply keeps its type and description.
            if (x.Type == SupplyType.Toner)
            {
               if (!x.Description.ToLower().Contains("detail"))
               {
                  x.Type = SupplyType.TonerCartridge;
                  // Removes the first five characters and then any leading spaces, so "Toner Cyan"
                  // becomes "Cyan". This expects the description to begin with the toner word.
                  x.Description = x.Description.Remove(0, tonerTag.Length).TrimStart();
               }
            }
         }
      }

      public override void LoadCountersList()
      {
         new KonicaDefaultEngine(printerDevice).LoadCountersList();

         // Engine cycles are DeviceTotalImpressions minus CopierImpressionsTotalMono; for example,
         // 12000 − 3000 = 9000, stored as both Total and Color. If either counter is missing, Find
         // returns null and the dereference throws, so the empty catch skips adding the engine
         // counter.
         try
         {
            var cImpressions = printerDevice.CountersList.Find(x => x.Type == Monitor.Business.Counters.CounterType.DeviceTotalImpressions);
            var cTotal = printerDevice.CountersList.Find(x => x.Type == Monitor.Business.Counters.CounterType.CopierImpressionsTotalMono);
            var total = cImpressions.Total - cTotal.Total;

            // Engine Counters
            var cEngine = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.EngineCyclesTotal);
            cEngine.Total = total;
            cEngine.Color = total;
            Statistic.AddCounter(printerDevice, cEngine);
         }
         catch { }
      }
   }
}
