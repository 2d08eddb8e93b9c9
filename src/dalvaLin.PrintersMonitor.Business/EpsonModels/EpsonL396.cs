/*
 * Model profile with every capability flag on. Firmware comes from one direct SNMP read, while
 * counters and serial number each build a new EpsonEcotankEngine per call instead of sharing a
 * field.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonL396 : EpsonStatistics
{
     public EpsonL396(PrinterDevice printerDevice)
     {
          Printer = printerDevice;

          AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
     }

     public override void GetIsCopier()
     {
          Printer.IsCopier = true;
     }

     public override void GetIsDuplex()
     {
          Printer.IsDuplex = true;
     }

     public override void GetIsColor()
     {
          Printer.IsColor = true;
     }

     public override void GetIsFax()
     {
          Printer.IsFax = true;
     }

     public override void GetIsScan()
     {
          Printer.IsScan = true;
     }

     public override string GetFirmwareVersion()
     {
          try
          {
               // Reads a single value from a different branch of the enterprise tree than the
               // firmware reads of the other models here. Any exception yields an empty string.
               return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.1.3.1.21.1.1.2.5", Printer).ToString();
          }
          catch
          {
               return string.Empty;
          }
     }

     public override void LoadCountersList()
     {
          new EpsonEcotankEngine(Printer).LoadCountersList();
     }

     public override string GetSerialNumber()
     {
          return new EpsonEcotankEngine(Printer).GetSerialNumber();
     }
}
