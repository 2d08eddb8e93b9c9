/*
 * Builds Pantum statistics for a printer, reading every value through SnmpHelper from OIDs under a
 * single branch. A factory loads the model name into the device and maps it to a model-specific
 * subclass. The members below read the serial number, firmware version, page counters and black
 * toner level for those subclasses. Each counter and the one supply is created, filled from a
 * single reading and registered through AddCounter or AddSupply.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
   public class PantumStatistics : Statistic
   {
      /// <summary>
      /// Returns a new instance bound to the given device; the device object itself is passed by
      /// reference to LoadModelName, so its Model is set before the switch reads it.
      /// </summary>
      public static PantumStatistics GetPantumInstance(PrinterDevice printerDevice)
      {
         LoadModelName(ref printerDevice);

         PantumStatistics pConfig;

         // Matching uses the lower-cased name, so M7100DN and m7100dn select the same class; the
         // name m7100dw is mapped to PantumM7105DW.
         switch (printerDevice.Model.ToLower())
         {
            case "m7100dn":
               pConfig = new PantumM7100DN(printerDevice);
               break;

            case "p3500dw":
               pConfig = new PantumP3500DW(printerDevice);
               break;

            case "m7200fdw":
               pConfig = new PantumM7200FDW(printerDevice);
               break;

            case "m7100dw":
               pConfig = new PantumM7105DW(printerDevice);
               break;

            case "bm5100adw":
               pConfig = new PantumBM5100ADW(printerDevice);
               break;

            case "p3300dw":
               pConfig = new PantumP3300DW(printerDevice);
               break;

            case "bm5200adw":
               pConfig = new PantumBM5200ADW(printerDevice);
               break;

            case "m7310dw":
               pConfig = new PantumM7310DW(printerDevice);
               break;

            case "bm5110adw":
               pConfig = new PantumBM5110ADW(printerDevice);
               break;

            default:
               // Any model name not listed above gets PantumDefaultModel, so an unrecognised
               // printer still receives the base Pantum readers.
               pConfig = new PantumDefaultModel(printerDevice);
               break;
         }
         return pConfig;
      }

      public override string GetSerialNumber()
      {
         // Serial and firmware are returned exactly as the device reports them, converted with
         // ToString and with no trimming or space removal.
         return SnmpHelper.GetResponse(".1.3.6.1.4.1.40093.1.1.1.5", PrinterDevice).ToString();
      }

      public override string GetFirmwareVersion()
      {
         return SnmpHelper.GetResponse(".1.3.6.1.4.1.40093.1.1.1.1", PrinterDevice).ToString();
      }

      public override void LoadCountersList()
      {
         // Each counter below takes its Total from one reading in the .3 table; no Mono or colour
         // split is set.
         Counter counter = new Counter(CounterType.TotalPages);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.12", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.CopiedMono);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.12", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.DuplexPages);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.3", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.PrintedMono);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.4", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.FaxPages);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.5", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.CopiedPages);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.6", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.ScannedPages);
         counter.Total = SnmpHelper.GetResponseInt32(" .1.3.6.1.4.1.40093.1.1.3.7", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.PrintedImages);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.8", PrinterDevice);
         AddCounter(PrinterDevice, counter);
      }

      public override void LoadSuppliesList()
      {
         // The toner is modelled as a single black cartridge, with maximum capacity read from
         // entry .13.1 and the level from entry .13.2.
         Supply supply = new Supply(SupplyType.Cartridge);
         supply.Description = "TonerRemain";
         supply.ColorantValue = "Black";
         supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.13.1", PrinterDevice);
         supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.13.2", PrinterDevice);
         supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.13.2", PrinterDevice);
         AddSupply(PrinterDevice, supply);
      }
   }
}
