/*
 * Reports a color Konica model with every capability flag on and a firmware string read from a
 * single SNMP value. Supplies from the base load are retyped by description keywords in several
 * languages. Counters from the shared engine have their copier copies and scan totals removed. All
 * changes are made in place on the printerDevice passed to the constructor.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
   public class KonicaGeneric45C0i : KonicaStatistics
   {

      public KonicaGeneric45C0i(Monitor.Business.PrinterDevice printerDevice)
      {
         this.printerDevice = printerDevice;
         FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
      }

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
      /// Returns one SNMP value as the firmware string; any exception yields an empty string
      /// instead.
      /// </summary>
      public override string GetFirmwareVersion()
      {
         try
         {
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", printerDevice).ToString();
         }
         catch
         {
            return string.Empty;
         }
      }

      public override void LoadSuppliesList()
      {
         base.LoadSuppliesList();
         // Works on a snapshot copy of the list. The three checks run in turn on each supply and a
         // later match overrides an earlier one, so a description containing both a belt keyword
         // and a roller keyword ends as TransferRol.
         foreach (var x in printerDevice.SuppliesList.ToList())
         {
            // Substring matches on the lower-cased description map a belt unit, named in any of
            // the listed languages, to TransferUnit.
            if (x.Description.ToLower().Contains("belt unit") ||
                x.Description.ToLower().Contains("unidade de cinto") ||
                x.Description.ToLower().Contains("unidad de cinturón") ||
                x.Description.ToLower().Contains("zespół pasa") || // website traduction
                x.Description.ToLower().Contains("bælteenhed") || // website traduction
                x.Description.ToLower().Contains("riem eenheid") || // website traduction
                x.Description.ToLower().Contains("unitat de cinturó") || // website traduction
                x.Description.ToLower().Contains("unité de ceinture") || // website traduction 
                x.Description.ToLower().Contains("unità cintura")   // website traduction
               )
               x.Type = SupplyType.TransferUnit;

            // The same substring matching maps transfer rollers, in any of the listed languages,
            // to TransferRol.
            if (x.Description.ToLower().Contains("rodillos de trans") ||
                x.Description.ToLower().Contains("transferir roletes") ||
                x.Description.ToLower().Contains("transfer rollers") ||
                x.Description.ToLower().Contains("rouleaux de transfert") ||
                x.Description.ToLower().Contains("overføringsvalser") || // website traduction
                x.Description.ToLower().Contains("overførselsruller") || // website traduction
                x.Description.ToLower().Contains("rulli di trasferimento") || // website traduction
                x.Description.ToLower().Contains("rolki transferowe") || // website traduction
                x.Description.ToLower().Contains("rodets de transferència") // website traduction
   
               )
               x.Type = SupplyType.TransferRol;

            // The first term is compared with the description and the rest with ColorantValue.
            // Each comparison is an exact whole-value match on the lower-cased text, not a
            // substring test.
            if (x.Description.ToLower().Equals("filter") ||
                x.ColorantValue.ToLower().Equals("filtrar") ||
                x.ColorantValue.ToLower().Equals("filtro") ||
                x.ColorantValue.ToLower().Equals("filtr") ||
                x.ColorantValue.ToLower().Equals("filtre") || // website traduction
                x.ColorantValue.ToLower().Equals("filtre") || // website traduction
                x.ColorantValue.ToLower().Equals("scagaire") // website traduction
               )
               x.Type = SupplyType.ImagingUnitOzoneFilter;
         }
      }

      public override void LoadCountersList()
      {
         new KonicaDefaultEngine(printerDevice).LoadCountersList();

         // Iterating a snapshot copy lets matching counters be removed from the live list. There
         // is no break, so every CopierCopies and every TotalScans counter is removed, not just
         // the first.
         foreach (var c in printerDevice.CountersList.ToList())
         {
            if (c.Type == CounterType.CopierCopies)
               printerDevice.CountersList.Remove(c);

            if (c.Type == CounterType.TotalScans)
               printerDevice.CountersList.Remove(c);
         }
      }
   }
}
