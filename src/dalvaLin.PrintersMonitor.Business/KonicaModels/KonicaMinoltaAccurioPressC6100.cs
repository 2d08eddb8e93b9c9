/*
 * Reports a color production press with fax, scan and copier off and builds a seven-part labelled
 * firmware string. Supplies from the base load are forced to cartridge type. An engine-cycles
 * counter is derived from two counters produced by the shared engine. All changes are made in
 * place on the printerDevice passed to the constructor.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
   public class KonicaMinoltaAccurioPressC6100 : KonicaStatistics
   {
      public KonicaMinoltaAccurioPressC6100(Monitor.Business.PrinterDevice printerDevice)
      {
         this.printerDevice = printerDevice;
         FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
      }

      public override string GetFirmwareVersion()
      {
         try
         {
            // Reads seven values from the vendor column, rows 1–5, 10 and 11, each prefixed with a
            // label. If any read throws, the catch returns an empty string rather than a partial
            // result.
            string image1 = "Image Controle I1 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", printerDevice).ToString();
            string image2 = "Image Control I2 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", printerDevice).ToString();
            string image3 = "Image Control I3 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", printerDevice).ToString();
            string image4 = "Image Control I4 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", printerDevice).ToString();
            string image5 = "Image Control I5 " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.5", printerDevice).ToString();
            string tonic = "Tonic T " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.10", printerDevice).ToString();
            string printer = "Printer Control " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.11", printerDevice).ToString();

            // Joining seven parts with '¬' gives six separators.
            return image1 + "¬" + image2 + "¬" + image3 + "¬" + image4 + "¬" + image5 + "¬" + tonic + "¬" + printer;
         }
         catch
         {
            return string.Empty;
         }
      }

      public override void GetIsColor()
      {
         printerDevice.IsColor = true;
      }

      public override void GetIsDuplex()
      {
         printerDevice.IsDuplex = true;
      }

      public override void GetIsFax()
      {
         printerDevice.IsFax = false;
      }

      public override void GetIsScan()
      {
         printerDevice.IsScan = false;
      }

      public override void GetIsCopier()
      {
         printerDevice.IsCopier = false;
      }

      public override void LoadSuppliesList()
      {
         base.LoadSuppliesList();

         // Does not check the current type: any supply without "detail" in its description becomes
         // TonerCartridge, except a WastetonerBag. Descriptions are left unchanged.
         foreach (var x in printerDevice.SuppliesList.ToList())
         {
            if (!x.Description.ToLower().Contains("detail"))
            {
               if (x.Type != SupplyType.WastetonerBag)
               {
                  x.Type = SupplyType.TonerCartridge;
               }
            }
         }
      }

      public override void LoadCountersList()
      {
         new KonicaDefaultEngine(printerDevice).LoadCountersList();

         // Engine cycles are DeviceTotalImpressions minus CopierImpressionsTotalMono; for example,
         // 50000 − 8000 = 42000, stored in both Total and Color. If either counter is missing,
         // Find returns null, the access throws, and the empty catch leaves the list without an
         // engine counter.
         try
         {
            var cImpressions = printerDevice.CountersList.Find(x => x.Type == Monitor.Business.Counters.CounterType.DeviceTotalImpressions);
            var cTotal = printerDevice.CountersList.Find(x => x.Type == Monitor.Business.Counters.CounterType.CopierImpressionsTotalMono);
            var total = cImpressions.Total - cTotal.Total;

            var cEngine = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.EngineCyclesTotal);
            cEngine.Total = total;
            cEngine.Color = total;
            Statistic.AddCounter(printerDevice, cEngine);
         }
         catch { }
      }
   }
}
