/*
 * Model profile with constant capability flags (fax off, the others on). It hands serial number
 * and counter reads to a single EpsonEcotankEngine created in the constructor, and leaves firmware
 * and supplies to the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;
public class EpsonL365: EpsonStatistics
{
     /// <summary>
     /// Built from Printer in the constructor, so the order there matters: the engine receives the
     /// device assigned on the line before.
     /// </summary>
     private readonly EpsonEcotankEngine _epsonEcotankEngine;
     public EpsonL365(PrinterDevice printerDevice)
     {
          Printer = printerDevice;
          _epsonEcotankEngine = new EpsonEcotankEngine(Printer);
          
          AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
     }

     public override void GetIsCopier()
     {
          Printer.IsCopier = true;
     }

     public override void GetIsFax()
     {
          Printer.IsFax = false;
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


     public override string GetSerialNumber() => _epsonEcotankEngine.GetSerialNumber();

     public override void LoadCountersList() => _epsonEcotankEngine.LoadCountersList();
}
