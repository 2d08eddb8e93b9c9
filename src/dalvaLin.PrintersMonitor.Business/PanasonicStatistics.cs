/*
 * Builds the Panasonic statistics object for a printer and reads its page counters and serial
 * number through SnmpHelper. A factory reads the model name, asks the device again when it reports
 * one particular model, and picks a model subclass. The counter, supply and serial-number readers
 * below are inherited by that subclass. Each counter is built, filled from one or more readings
 * and handed to AddCounter in turn.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PanasonicModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PanasonicModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
   public abstract class PanasonicStatistics : Statistic
   {
      internal static PanasonicStatistics GetPanasonicInstance(PrinterDevice printerDevice)
      {
         // The model name is loaded into the passed device first, so the tests below compare
         // against what the device reported.
         LoadModelName(ref printerDevice);

         //Clone model
         if (printerDevice.Model.ToLower() == "kx-mb2545")
         {
            // A device reporting kx-mb2545 is asked for its model at a second OID, and that reply
            // replaces the name; e.g. a reply of KX-MB2545LA makes the next test choose
            // PanasonicKXmb2545la.
            printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.4.1.258.1.2.1.2.0", printerDevice).ToString();
         }

         PanasonicStatistics pConfig = null;
         // Both tests compare lower-cased names, so case in the reported model does not matter;
         // every other name falls back to PanasonicDefaultModel.
         if (printerDevice.Model.ToLower() == "kx-mb2545la")
         {
            pConfig = new PanasonicKXmb2545la(printerDevice);
         }
         else
         {
            pConfig = new PanasonicDefaultModel(printerDevice);
         }

         return pConfig;
      }

      public override void LoadCountersList()
      {
         Counter counter = new Counter(CounterType.TotalPages);
         counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
         // The whole general count is recorded as mono, so Mono equals Total for this counter.
         counter.Mono = counter.Total;
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.DuplexImpressions);
         //Por aqui vai tambem soma com duplex 3x e 4x
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.3", PrinterDevice);
         // Duplex impressions are the sum of table entries 3, 4, 7 and 8; e.g. readings of 10, 5,
         // 0 and 2 give a total of 17.
         counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.4", PrinterDevice);
         counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.7", PrinterDevice);
         counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.8", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.ScannedImages);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.9", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.CopiedImages);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.5", PrinterDevice);
         AddCounter(PrinterDevice, counter);

         counter = new Counter(CounterType.FaxImpressions);
         counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.6", PrinterDevice);
         AddCounter(PrinterDevice, counter);
      }

      public override void LoadSuppliesList()
      {
         base.LoadSuppliesList();
      }

      public override string GetSerialNumber()
      {
         string ret = SnmpHelper.GetResponse(".1.3.6.1.4.1.258.405.1.1.1.4.0", PrinterDevice).ToString();

         // Only serials containing rlu, in any letter case, have every space removed; e.g. RLU 12
         // 34 becomes RLU1234, and other serials are returned as read.
         if (ret.ToLower().IndexOf("rlu") > -1)
         {
            ret = ret.Replace(" ", string.Empty);
         }

         return ret;
      }
   }
}
