/*
 * Sets fixed capabilities for a Sharp model and hands counter reading to SharpDefaultEngine.
 * Supply loading and firmware use SharpStatistics, since this class does not override them.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using Supply = dalvaLin.Monitor.Business.Supplies.Supply;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

public class MXB382SC : SharpStatistics
{
   public MXB382SC(PrinterDevice printerDevice)
   {
      // Keeps the device shared by the flag setters and the counter engine, then logs its identity
      // at debug level.
      this.PrinterDevice = printerDevice;
      AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
   }
   
   /// <summary>
   /// Each call builds its own SharpDefaultEngine on this device and keeps no reference to it.
   /// </summary>
   public override void LoadCountersList()
   {
      var engineDefault = new Engines.SharpDefaultEngine(this.PrinterDevice);
      engineDefault.LoadCountersList();
   }

   /// <summary>
   /// These flags are constants, not device answers: copier, duplex and scan are set true, and fax
   /// and colour false.
   /// </summary>
   public override void GetIsCopier() => this.PrinterDevice.IsCopier = true;

   public override void GetIsFax() => this.PrinterDevice.IsFax = false;

   public override void GetIsColor() => this.PrinterDevice.IsColor = false;

   public override void GetIsDuplex() => this.PrinterDevice.IsDuplex = true;

   public override void GetIsScan() => this.PrinterDevice.IsScan = true;
}
