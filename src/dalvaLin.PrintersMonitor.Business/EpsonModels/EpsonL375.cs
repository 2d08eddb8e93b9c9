/*
 * Model profile with all capability flags on, and with serial number and counters delegated to one
 * EpsonEcotankEngine. The firmware string is assembled from eight SNMP reads that pair column 3
 * and column 2 of the same enterprise table for indices 1 to 4. Any failure in any of those reads
 * yields an empty string instead of a partial result.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonL375 : EpsonStatistics
{
     /// <summary>
     /// Built once in the constructor from the already assigned Printer, and shared by
     /// GetSerialNumber and LoadCountersList.
     /// </summary>
     private readonly EpsonEcotankEngine _epsonEcotankEngine;
     public EpsonL375(PrinterDevice printerDevice)
     {
          Printer = printerDevice;
          _epsonEcotankEngine = new EpsonEcotankEngine(Printer);
          
          AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
     }
     public override string GetSerialNumber() => _epsonEcotankEngine.GetSerialNumber();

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
               // The result is four pairs in index order 1, 2, 3, 4, separated by "¬". Each pair
               // is the column-3 value, a space, then the column-2 value at the same index.
               return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.3.1.1", Printer).ToString().Trim()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", Printer).ToString().Trim()}¬{SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.3.1.2", Printer).ToString().Trim()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.2", Printer)}¬{SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.3.1.3", Printer).ToString().Trim()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", Printer)}¬{SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.3.1.4", Printer).ToString().Trim()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.4", Printer)}";
          }
          catch
          {
               // Because the whole string is one expression, a single failing read discards all
               // eight values.
               return string.Empty;
          }
     }

     public override void LoadCountersList() => _epsonEcotankEngine.LoadCountersList();
}
