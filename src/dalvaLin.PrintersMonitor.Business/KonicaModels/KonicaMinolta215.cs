/*
 * Reports a Konica Minolta 215 using the shared engine for its counters. It forces every
 * base-loaded supply's colorant to Black and builds the firmware string from three vendor SNMP
 * values.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
   public class KonicaMinolta215 : KonicaStatistics
   {
      public KonicaMinolta215(Monitor.Business.PrinterDevice printerDevice)
      {
         this.printerDevice = printerDevice;
         FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
      }

      public override void LoadCountersList()
      {
         new KonicaDefaultEngine(printerDevice).LoadCountersList();
      }

      public override void LoadSuppliesList()
      {
         base.LoadSuppliesList();

         // Overwrites whatever colorant the base load set, so every supply reports as black.
         foreach (var s in printerDevice.SuppliesList)
         {
            s.ColorantValue = "Black";
         }
      }

      public override string GetFirmwareVersion()
      {
         // Joins rows 1 to 3 of the vendor column with '¬'. No exception is caught here, so a read
         // that throws propagates to the caller.
         return SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", printerDevice).ToString();
      }
   }
}
