/*
 * Model profile with every capability flag set to true. Serial number and counter loading go
 * through a single EpsonEcotankEngine created alongside the device binding, and firmware and
 * supplies come from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonL555 : EpsonStatistics
{
     /// <summary>
     /// Shared by both delegating overrides, so each call works against the PrinterDevice passed to
     /// the constructor.
     /// </summary>
     private readonly EpsonEcotankEngine _epsonEcotankEngine;
     public EpsonL555(PrinterDevice printerDevice)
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


     public override string GetSerialNumber() => _epsonEcotankEngine.GetSerialNumber();

     public override void LoadCountersList() => _epsonEcotankEngine.LoadCountersList();
}
