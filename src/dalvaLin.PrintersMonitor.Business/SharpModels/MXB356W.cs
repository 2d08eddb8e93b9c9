/*
 * Reports a monochrome Sharp model's firmware, supplies and counters over SNMP into the shared
 * PrinterDevice. It overrides no capability method, so those flags come from SharpStatistics. The
 * supply loader runs the inherited loading first, then reads seven description/value pairs at
 * matching row indexes and passes each Supply to Statistic.AddSupply. Counters are delegated to
 * SharpDefaultEngine.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static dalvaLin.Monitor.Business.Supplies.Supply;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

public class MXB356W : SharpStatistics
{
   /// <summary>
   /// Keeps the device that every later read uses and logs one debug line identifying it.
   /// </summary>
   public MXB356W(PrinterDevice printerDevice)
   {
      this.PrinterDevice = printerDevice;
      AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
   }

   /// <summary>
   /// Any exception from the read or from ToString becomes String.Empty, so firmware is never
   /// reported as an error.
   /// </summary>
   public override string GetFirmwareVersion()
   {
      try
      {
         return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", PrinterDevice).ToString();
      }
      catch (Exception)
      {
         return String.Empty;
      }
   }

  public override void LoadSuppliesList()
{
   // The inherited loader runs first, and this method has no try/catch. An exception from any read
   // stops the method after the supplies already added.
   base.LoadSuppliesList();

   // Black Toner
   var tonerBlack = new Supply
   {
      Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.PrinterDevice).ToString(),
      StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", this.PrinterDevice),
      MaxCapacity = -2,
      Type = SupplyType.TonerCartridge,
      ColorantValue = "Black"
   };
   // Values here come from the column ending .9 at the same row as the .6 description (row 4 for
   // this toner). Level copies the raw value unchanged, and MaxCapacity stays the fixed -2.
   tonerBlack.Level = tonerBlack.StatusRemain;
   Statistic.AddSupply(this.PrinterDevice, tonerBlack);

   // Waste Toner Box
   var tonerCollector = new Supply
   {
      Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", this.PrinterDevice).ToString(),
      StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", this.PrinterDevice),
      MaxCapacity = -2,
      Type = SupplyType.ToolCartridge,
      ColorantValue = "Black"
   };
   tonerCollector.Level = tonerCollector.StatusRemain;
   Statistic.AddSupply(this.PrinterDevice, tonerCollector);

   // Staples
   var staple = new Supply
   {
      Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", this.PrinterDevice).ToString(),
      StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", this.PrinterDevice),
      MaxCapacity = -2,
      Type = SupplyType.Staple,
      ColorantValue = "Black"
   };
   // Staples keep colorant Black, as both toner entries above do.
   staple.Level = staple.StatusRemain;
   Statistic.AddSupply(this.PrinterDevice, staple);

   // Image Unit
   var imageUnit = new Supply
   {
      Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", this.PrinterDevice).ToString(),
      StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", this.PrinterDevice),
      MaxCapacity = -2,
      Type = SupplyType.ImageUnit,
      ColorantValue = "NoApply"
   };
   imageUnit.Level = imageUnit.StatusRemain;
   Statistic.AddSupply(this.PrinterDevice, imageUnit);

   // Drum Unit
   var drumUnit = new Supply
   {
      Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", this.PrinterDevice).ToString(),
      StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", this.PrinterDevice),
      MaxCapacity = -2,
      Type = SupplyType.DrumUnit,
      ColorantValue = "NoApply"
   };
   drumUnit.Level = drumUnit.StatusRemain;
   Statistic.AddSupply(this.PrinterDevice, drumUnit);

   // Transfer Unit
   var transferUnit = new Supply
   {
      Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", this.PrinterDevice).ToString(),
      StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", this.PrinterDevice),
      MaxCapacity = -2,
      Type = SupplyType.DrumUnit,
      ColorantValue = "NoApply"
   };
   // The transfer unit at row 19 is stored with type DrumUnit, the same type as row 18.
   transferUnit.Level = transferUnit.StatusRemain;
   Statistic.AddSupply(this.PrinterDevice, transferUnit);

   // Fixing Unit
   var fixingUnit = new Supply
   {
      Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.21", this.PrinterDevice).ToString(),
      StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.21", this.PrinterDevice),
      MaxCapacity = -2,
      Type = SupplyType.FixingUnit,
      ColorantValue = "NoApply"
   };
   // Rows 4, 10, 14, 16, 18, 19 and 21 are read, so seven supplies are added when every read
   // succeeds.
   fixingUnit.Level = fixingUnit.StatusRemain;
   Statistic.AddSupply(this.PrinterDevice, fixingUnit);
}

   /// <summary>
   /// Counters come from a SharpDefaultEngine created fresh on each call for the same device.
   /// </summary>
   public override void LoadCountersList()
   {
      var engineDefault = new Engines.SharpDefaultEngine(this.PrinterDevice);
      engineDefault.LoadCountersList();
   }
}
