/*
 * Describes one model with fixed fax, colour, duplex and scan flags and a serial number from the
 * vendor subtree. Its supplies are four colorants and a maintenance box, and a sheet counter is
 * added on top of the default engine's counters. The constructor stores the device in the
 * inherited printer field that every SNMP read uses. Each supply and counter is created fresh per
 * call and passed to Statistic. Level and StatusRemain always receive the same reading, and
 * capacity is always fixed at -2 rather than queried.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonET5880 : EpsonStatistics
    {
        public EpsonET5880(Monitor.Business.PrinterDevice printerDevice)
        {
            printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        /// These flags are set unconditionally. GetIsCopier is not overridden, so that flag follows
        /// the base class.
        /// </summary>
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

        /// <summary>
        /// Reads vendor row 1 and returns it as is, with no cleanup or exception handling.
        /// </summary>
        public override string GetSerialNumber()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printer ).ToString();
        }

        public override void LoadSuppliesList()
        {
            // Rows 1 to 4 of the Printer MIB supplies description and level columns are black,
            // cyan, magenta and yellow. The colorant entries get no part number.
            Supply black = new(SupplyType.TonerCartridge);
            black.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer ).ToString();
            black.MaxCapacity = -2;
            black.StatusRemain = black.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printer );
            black.ColorantValue = "Black";
            Statistic.AddSupply( printer, black);


            Supply cyan = new(SupplyType.TonerCartridge);
            cyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printer ).ToString();
            cyan.MaxCapacity = -2;
            cyan.StatusRemain = cyan.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printer );
            cyan.ColorantValue = "Cyan";
            Statistic.AddSupply( printer, cyan);

            Supply magenta = new(SupplyType.TonerCartridge);
            magenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printer ).ToString();
            magenta.MaxCapacity = -2;
            magenta.StatusRemain = magenta.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printer );
            magenta.ColorantValue = "Magenta";
            Statistic.AddSupply( printer, magenta);

            Supply yellow = new(SupplyType.TonerCartridge);
            yellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printer ).ToString();
            yellow.MaxCapacity = -2;
            yellow.StatusRemain = yellow.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printer );
            yellow.ColorantValue = "Yellow";
            Statistic.AddSupply( printer, yellow);

            // The maintenance box uses vendor row 5 for both its description and level. Its part
            // number is the trimmed word after the last space of the description.
            Supply maintenanceKit = new(SupplyType.MaintenanceBox);
            maintenanceKit.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printer ).ToString();
            maintenanceKit.MaxCapacity = -2;
            maintenanceKit.StatusRemain = maintenanceKit.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printer );
            maintenanceKit.ColorantValue = "NoApply";
            maintenanceKit.PartNumber = GetPartnumberFromDescription(maintenanceKit.Description);

            Statistic.AddSupply( printer, maintenanceKit);
        }

        public override void LoadCountersList()
        {
           // The default engine's counters are loaded first, and the sheet counter is appended
           // afterwards.
           new EpsonDefaultEngine(printer).LoadCountersList();

            Counter counter = new Counter(CounterType.Sheets);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printer ) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printer );
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printer ) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printer );
            // Mono is derived rather than read. For example, Total 1500 (1200+300) minus Color 500
            // (450+50) gives 1000. If the colour sum exceeds the total, Mono comes out negative.
            counter.Mono = counter.Total - counter.Color;
            Statistic.AddCounter( printer, counter);
           
        }

        /// <summary>
        /// For "Ink box AB12" the last space is at index 7, and Remove(0,7) followed by trimming
        /// gives "AB12". With no space, Remove(0,-1) throws and an empty string is returned. A null
        /// description also ends in the catch.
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
