/*
 * Describes a monochrome Konica Bizhub 300i to the monitor. It sets fixed capability flags, reads
 * a firmware string over SNMP, and builds supply and counter lists by running the shared base or
 * engine loads and then adjusting what they produce. Supplies gain one waste entry read from the
 * standard Printer MIB supplies table. Counters lose the engine's first copier copies entry and
 * gain a mono printed-pages counter from a vendor OID. Every method reads and writes the
 * printerDevice passed to the constructor, so that object must be set before any of them is
 * called.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
   public class KonicaBizhub300i : KonicaStatistics
   {

      public KonicaBizhub300i(Monitor.Business.PrinterDevice printerDevice)
      {
         this.printerDevice = printerDevice;
         FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
      }

      public override void GetIsCopier()
      {
         printerDevice.IsCopier = true;
      }

      public override void GetIsFax()
      {
         printerDevice.IsFax = true;
      }

      public override void GetIsColor()
      {
         printerDevice.IsColor = false;
      }

      public override void GetIsDuplex()
      {
         printerDevice.IsDuplex = true;
      }

      public override void GetIsScan()
      {
         printerDevice.IsScan = true;
      }

      /// <summary>
      /// Pairs the values of columns 2 and 3 of the vendor table for rows 1 to 10. A space joins
      /// the two values of a pair and '¬' joins the pairs, so the result has ten entries and nine
      /// separators. Double quotes are then stripped from the whole string. An exception from any
      /// of the twenty reads discards everything read so far and yields an empty string.
      /// </summary>
      public override string GetFirmwareVersion()
      {
         try
         {
            return (SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.5", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.6", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.7", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.8", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.9", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.10", printerDevice).ToString()).Replace("\"", "");
         }
         catch
         {
            return string.Empty;
         }
      }

      public override void LoadSuppliesList()
      {
         base.LoadSuppliesList();

         // Adds a waste supply from row 4 of the Printer MIB marker supplies table: column 6 gives
         // the description, column 8 the maximum capacity and column 9 the remaining amount.
         var s = new Supply(SupplyType.Waste)
         {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString(),
            MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice)
         };
         // Level takes the raw remaining value with no scaling against MaxCapacity; for example,
         // capacity 100 and remaining 40 give Level 40.
         s.Level = s.StatusRemain;
         // The waste supply gets a fixed marker instead of a colorant.
         s.ColorantValue = "NoApply";

         Statistic.AddSupply(printerDevice, s);
      }

      public override void LoadCountersList()
      {
         new KonicaDefaultEngine(printerDevice).LoadCountersList();

         // Iterates a snapshot copy so the live list can be changed inside the loop. The break
         // means only the first CopierCopies counter is removed, even if there are several.
         foreach (var c in printerDevice.CountersList.ToList())
         {
            if (c.Type == CounterType.CopierCopies)
            {
               // Bizhub 300i, para copias contabiliza como COPIAS con DCM301, pero nosotros calculamos
               // el valor por el engine.
               printerDevice.CountersList.Remove(c);
               break;
            }
         }

         // Adds a mono printed-pages counter from a vendor OID. Mono is set equal to Total,
         // matching the device being flagged as not color.
         var cDevice = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintNumberOfPagesPrintedMono);
         cDevice.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3", printerDevice);
         cDevice.Mono = cDevice.Total;
         Statistic.AddCounter(printerDevice, cDevice);
      }
   }
}
