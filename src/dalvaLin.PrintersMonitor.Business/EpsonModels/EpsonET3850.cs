/*
 * Reports a fixed set of capabilities for one model and reads its serial number, four colorant
 * levels, a maintenance-kit level and a sheet counter over SNMP, building on the inherited
 * statistics base. The constructor stores the device in the inherited printer field that every
 * other method queries. It therefore has to run before any of them, which the language guarantees.
 * Supplies and counters are created fresh on each call and handed to Statistic.AddSupply or
 * Statistic.AddCounter. Counters begin with the default engine's set before a model-specific sheet
 * total is added.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonET3850 : EpsonStatistics
    {
        public EpsonET3850(Monitor.Business.PrinterDevice printerDevice)
        {
            printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are hard-coded to true, so the result does not depend on any SNMP
        /// reply from the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printer.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printer.IsFax = true;
        }

        public override void GetIsColor()
        {
            printer.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printer.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printer.IsScan = true;
        }

        public override string GetSerialNumber()
        {
            // Reads the serial number from row 1 of the vendor subtree, with no exception handling
            // in this method.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printer ).ToString();
        }

        public override void LoadSuppliesList()
        {
            // Each colorant follows the same pattern. Row n of the Printer MIB supplies
            // description and level columns is used, with 1 for black, 2 for cyan, 3 for magenta
            // and 4 for yellow. The chained assignment stores one reading in both StatusRemain and
            // Level.
            Supply black = new(SupplyType.TonerCartridge);

            black.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer ).ToString();
            black.StatusRemain = black.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printer );
            black.PartNumber = "";
            // Capacity is fixed at -2 instead of being queried from the device, and ink entries
            // get an empty part number.
            black.MaxCapacity = -2;
            black.ColorantValue = "Black";

            Statistic.AddSupply( printer, black);


            Supply cyan = new(SupplyType.TonerCartridge);
            cyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printer ).ToString();
            cyan.StatusRemain = cyan.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printer );
            cyan.PartNumber = "";
            cyan.MaxCapacity = -2;
            cyan.ColorantValue = "Cyan";

            Statistic.AddSupply( printer, cyan);

            Supply magenta = new(SupplyType.TonerCartridge);

            magenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printer ).ToString();
            magenta.StatusRemain = magenta.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printer );
            magenta.PartNumber = "";
            magenta.MaxCapacity = -2;
            magenta.ColorantValue = "Magenta";

            Statistic.AddSupply( printer, magenta);

            Supply yellow = new(SupplyType.TonerCartridge);

            yellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printer ).ToString();
            yellow.StatusRemain = yellow.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printer );
            yellow.PartNumber = "";
            yellow.MaxCapacity = -2;
            yellow.ColorantValue = "Yellow";

            Statistic.AddSupply( printer, yellow);

            // The maintenance kit's description and level come from row 5 of the vendor subtree.
            // It is the only entry here whose part number is parsed out of its description.
            Supply maintenanceKit = new(SupplyType.InkMaintenanceKit);
            maintenanceKit.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printer ).ToString();
            maintenanceKit.StatusRemain = maintenanceKit.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printer );
            maintenanceKit.PartNumber = GetPartnumberFromDescription(maintenanceKit.Description);
            maintenanceKit.MaxCapacity = -2;
            maintenanceKit.ColorantValue = "NoApply";
            Statistic.AddSupply( printer, maintenanceKit);
        }

        public override void LoadCountersList()
        {
           // The default engine's counters are loaded first, and the sheet counter below is
           // appended after them.
           new EpsonDefaultEngine(printer).LoadCountersList();

            Counter counter = new Counter(CounterType.Sheets);
            // Total and Color each add two vendor rows (.1 and .2), and Mono is derived from them.
            // For example, Total 1000+200=1200 and Color 300+50=350 give Mono 1200-350=850.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printer ) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printer );
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printer ) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printer );
            counter.Mono = counter.Total - counter.Color;
            Statistic.AddCounter( printer, counter);
            
        }

        /// <summary>
        /// Returns the trimmed text after the last space. For "Ink box AB12" the last space is at
        /// index 7, Remove(0,7) leaves " AB12", and the result is "AB12". With no space,
        /// LastIndexOf gives -1, Remove throws, and the catch returns an empty string; a null
        /// description ends the same way. A trailing space yields an empty string after trimming.
        /// </summary>
        private string GetPartnumberFromDescription(string description)
        {
            try
            {
                int index = description.LastIndexOf(" ");
                return description.Remove(0, index).TrimStart().TrimEnd();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
