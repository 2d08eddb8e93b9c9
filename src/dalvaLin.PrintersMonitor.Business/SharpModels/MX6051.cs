/*
 * Reads a Sharp device's supplies, firmware and capabilities over SNMP and records them on the
 * shared PrinterDevice. The constructor stores the device, and every later method reads from it or
 * writes to it. The capability methods set fixed flags and never query the device.
 * LoadSuppliesList runs the inherited loader first, then builds one Supply per table row, pairing
 * a description OID with a value OID at the same row index. Each finished Supply goes to
 * Statistic.AddSupply. Counter reading is handed to SharpDefaultEngine.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static dalvaLin.Monitor.Business.Supplies.Supply;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

public class MX6051 : SharpStatistics
{
   /// <summary>
   /// Stores the device used by every later SNMP read and flag setter, then logs one debug line
   /// with its manufacturer, model and resolved address. No SNMP query happens here.
   /// </summary>
   public MX6051(PrinterDevice printerDevice)
   {
      this.PrinterDevice = printerDevice;
      AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
   }

   /// <summary>
   /// These capability setters write constants and query nothing, so this model is always reported
   /// as copier, fax, colour, duplex and scanner, whatever the device answers.
   /// </summary>
   public override void GetIsCopier() => this.PrinterDevice.IsCopier = true;

   public override void GetIsFax() => this.PrinterDevice.IsFax = true;

   public override void GetIsColor() => this.PrinterDevice.IsColor = true;

   public override void GetIsDuplex() => this.PrinterDevice.IsDuplex = true;

   public override void GetIsScan() => this.PrinterDevice.IsScan = true;

   /// <summary>
   /// Any exception from the SNMP read or from ToString is caught and becomes String.Empty. A
   /// device that does not answer therefore yields an empty firmware value instead of an error.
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
      // The inherited supply loading runs before any model-specific row is read.
      base.LoadSuppliesList();

      // Every entry below follows the same pattern. The description comes from the column ending
      // .6, and the value from the column ending .8, both at the same trailing row number (6 for
      // this first entry). Changing one OID without the other would pair a description with
      // another row's value. There is no try/catch here, so an exception from any read leaves the
      // method, and supplies added earlier in the call stay added.
      var tonerBlack = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.Toner,
         ColorantValue = "NoApply"
      };
      // Level is a plain copy of the raw integer, not scaled against MaxCapacity, which is always
      // the fixed -2. A reading of 45 gives StatusRemain 45 and Level 45.
      tonerBlack.Level = tonerBlack.StatusRemain;
      // All reads for a supply finish before AddSupply, so a supply whose read throws is never
      // added.
      Statistic.AddSupply(this.PrinterDevice, tonerBlack);

      // Rows 7, 8 and 9 carry the Cyan, Magenta and Yellow colorant values with type
      // ToolCartridge, while row 6 uses type Toner with NoApply.
      var tonerCyan = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.ToolCartridge,
         ColorantValue = "Cyan"
      };
      tonerCyan.Level = tonerCyan.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, tonerCyan);

      var tonerMagenta = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.ToolCartridge,
         ColorantValue = "Magenta"
      };
      tonerMagenta.Level = tonerMagenta.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, tonerMagenta);

      var tonerYellow = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.ToolCartridge,
         ColorantValue = "Yellow"
      };
      tonerYellow.Level = tonerYellow.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, tonerYellow);

      // Row 10 is stored as a ToolCartridge with colorant Black.
      var tonerCollector = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.10", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.ToolCartridge,
         ColorantValue = "Black"
      };
      tonerCollector.Level = tonerCollector.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, tonerCollector);

      // Rows 16 to 20 and 22 to 24 follow, each with colorant NoApply. Row 21 is not read by this
      // model.
      var drumOPC = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.16", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.ImageUnit,
         ColorantValue = "NoApply"
      };
      drumOPC.Level = drumOPC.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumOPC);

      var drumCMY = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.17", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.ImageUnit,
         ColorantValue = "NoApply"
      };
      drumCMY.Level = drumCMY.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumCMY);

      var drumSeparator = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.18", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.Separator,
         ColorantValue = "NoApply"
      };
      drumSeparator.Level = drumSeparator.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumSeparator);

      var drumDeveloper = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.19", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.DeveloperUnit,
         ColorantValue = "NoApply"
      };
      drumDeveloper.Level = drumDeveloper.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumDeveloper);

      var drumFixing = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.20", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.20", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.Fuser,
         ColorantValue = "NoApply"
      };
      drumFixing.Level = drumFixing.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumFixing);

      var drumTransfer = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.22", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.22", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.TransferUnit,
         ColorantValue = "NoApply"
      };
      drumTransfer.Level = drumTransfer.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumTransfer);

      var drumCleaner = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.23", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.DeveloperUnit,
         ColorantValue = "NoApply"
      };
      drumCleaner.Level = drumCleaner.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumCleaner);

      var wasteTonerBox = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.24", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.DrumUnit,
         ColorantValue = "NoApply"
      };
      wasteTonerBox.Level = wasteTonerBox.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, wasteTonerBox);

      // Rows 25 to 28 are added as DrumCartridge entries, and each gets its colorant value from
      // the literal written here, not from the device.
      var drumK = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.25", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.DrumCartridge,
         ColorantValue = "Cyan"
      };
      drumK.Level = drumK.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumK);

      var drumC = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.26", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.DrumCartridge,
         ColorantValue = "Magenta"
      };
      drumC.Level = drumC.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumC);

      var drumM = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.27", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.DrumCartridge,
         ColorantValue = "Yellow"
      };
      drumM.Level = drumM.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumM);

      var drumY = new Supply
      {
         Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", this.PrinterDevice).ToString(),
         StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.28", this.PrinterDevice),
         MaxCapacity = -2,
         Type = SupplyType.DrumCartridge,
         ColorantValue = "Black"
      };
      drumY.Level = drumY.StatusRemain;
      Statistic.AddSupply(this.PrinterDevice, drumY);
   }

   /// <summary>
   /// Counter reading is delegated to a new SharpDefaultEngine built on the same device on each
   /// call. The engine is not kept on this object.
   /// </summary>
   public override void LoadCountersList()
   {
      var engineDefault = new Engines.SharpDefaultEngine(this.PrinterDevice);
      engineDefault.LoadCountersList();
   }
}
