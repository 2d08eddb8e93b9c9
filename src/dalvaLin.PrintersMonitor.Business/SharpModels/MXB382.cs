/*
 * Sets fixed capabilities for a Sharp model and delegates counter reading to SharpDefaultEngine.
 * Supplies and firmware are not overridden here, so the SharpStatistics behaviour applies.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using Supply = dalvaLin.Monitor.Business.Supplies.Supply;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

public class MXB382: SharpStatistics
{
   public MXB382(PrinterDevice printerDevice)
   {
      // Stores the device that the flag setters and the counter engine use, then logs one debug
      // line.
      this.PrinterDevice = printerDevice;
      AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
   }
   
   /// <summary>
   /// A new SharpDefaultEngine is built on the same device on each call, and nothing from it is
   /// kept here.
   /// </summary>
   public override void LoadCountersList()
   {
      var engineDefault = new Engines.SharpDefaultEngine(this.PrinterDevice);
      engineDefault.LoadCountersList();
   }

   /// <summary>
   /// Constant flags that query nothing: copier, duplex and scanner are true, while fax and colour
   /// are false.
   /// </summary>
   public override void GetIsCopier() => this.PrinterDevice.IsCopier = true;

   public override void GetIsFax() => this.PrinterDevice.IsFax = false;

   public override void GetIsColor() => this.PrinterDevice.IsColor = false;

   public override void GetIsDuplex() => this.PrinterDevice.IsDuplex = true;

   public override void GetIsScan() => this.PrinterDevice.IsScan = true;
}
