/*
 * Model profile whose capability flags are constants: copier, color and scan on, fax and duplex
 * off. Serial number and counters are both delegated to one EpsonEcotankEngine built in the
 * constructor, while firmware and supplies follow the base EpsonStatistics behaviour.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonL3150: EpsonStatistics
{
     /// <summary>
     /// Created once per instance around the same PrinterDevice, so the serial and counter reads
     /// share it instead of each building their own engine.
     /// </summary>
     private readonly EpsonEcotankEngine _epsonEcotankEngine;
     public EpsonL3150(PrinterDevice printerDevice)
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
          Printer.IsDuplex = false;
     }

     public override void GetIsScan()
     {
          Printer.IsScan = true;
     }


     public override string GetSerialNumber() => _epsonEcotankEngine.GetSerialNumber();

     public override void LoadCountersList() => _epsonEcotankEngine.LoadCountersList();
}
