/*
 * Model profile with fixed capability flags and a firmware read that turns any SNMP failure into
 * an empty string. Counters are taken from EpsonEcotankEngine with one adjustment: after the
 * engine fills Printer.CountersList, the first counter of type ToalPrintedPages keeps its Total
 * but has its Mono and Color set to zero.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonL355: EpsonStatistics
{
     public EpsonL355(PrinterDevice printerDevice)
     {
          Printer = printerDevice;

          AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
     }

     public override void GetIsCopier()
     {
          Printer.IsCopier = true;
     }

     public override void GetIsFax()
     {
          Printer.IsFax = true;
     }

     public override void GetIsColor()
     {
          Printer.IsColor = true;
     }

     public override void GetIsDuplex()
     {
          Printer.IsDuplex = true;
     }

     public override void GetIsScan()
     {
          Printer.IsScan = true;
     }

     public override string GetFirmwareVersion()
     {
          try
          {
               // Any exception, not only a timeout, becomes an empty firmware string.
               return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", Printer).ToString();
          }
          catch
          {
               return string.Empty;
          }
     }

     public override void LoadCountersList()
     {
          new EpsonEcotankEngine(Printer).LoadCountersList();
          // The loop runs over a ToList copy of the list. The return ends the method at the first
          // ToalPrintedPages counter, so a later counter of that type keeps its split.
          foreach (var counter in Printer.CountersList.ToList())
          {
               if (counter.Type == CounterType.ToalPrintedPages)
               {
                    counter.Mono = 0;
                    counter.Color = 0;
                    return;
               }
          }
     }
}
