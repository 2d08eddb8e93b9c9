/*
 * Builds the counters for a Bizhub 211 directly from SNMP instead of through the shared engine. It
 * also tags toner and imaging-unit supplies from the base load as black.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
   public class KonicaMinoltaBizhub211 : KonicaStatistics
   {

      public KonicaMinoltaBizhub211(Monitor.Business.PrinterDevice printerDevice)
      {
         this.printerDevice = printerDevice;
         FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
      }

      public override void LoadCountersList()
      {
         var pageCount = new Counter(CounterType.DeviceTotalImpressions);
         // The device total comes from the inherited OidGeneral value.
         pageCount.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
         Statistic.AddCounter(printerDevice, pageCount);

         // get external mono impressions
         pageCount = new Counter(CounterType.CopierImpressionsTotalMono);
         // Reads the total back from the device list by type instead of reusing the local counter,
         // so the preceding AddCounter must have placed it there. Otherwise Find returns null and
         // this line throws. Total and Mono receive the same value.
         pageCount.Total = pageCount.Mono = printerDevice.CountersList.Find(x => x.Type == CounterType.DeviceTotalImpressions).Total;
         Statistic.AddCounter(printerDevice, pageCount);

         pageCount = new Counter(CounterType.MonochromeCopyCount);
         pageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2590.1.1.1.5.7.2.1.2.1.1", printerDevice);
         pageCount.Total = pageCount.Mono;
         Statistic.AddCounter(printerDevice, pageCount);

         pageCount = new Counter(CounterType.MonochromePrintPages);
         pageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2590.1.1.1.5.7.2.1.3.1.1", printerDevice);
         pageCount.Total = pageCount.Mono;
         Statistic.AddCounter(printerDevice, pageCount);

         // Fax pages fill only Total, leaving Mono unset.
         pageCount = new Counter(CounterType.TotalFaxPages);
         pageCount.Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.2590.1.1.1.5.7.2.1.5.1.1", printerDevice);
         Statistic.AddCounter(printerDevice, pageCount);
      }

      public override void LoadSuppliesList()
      {
         base.LoadSuppliesList();

         // Reclassification happens first in each pass, so a supply just changed to
         // ImagingUnitOther also gets the black colorant on the next check.
         foreach (var x in printerDevice.SuppliesList)
         {
            if (x.Description.ToLower().Contains("imaging unit"))
               x.Type = SupplyType.ImagingUnitOther;

            if (x.Type == SupplyType.Toner || x.Type == SupplyType.ImagingUnitOther)
               x.ColorantValue = "black";
         }
      }
   }
}
