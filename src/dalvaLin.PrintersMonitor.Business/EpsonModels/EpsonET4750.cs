/*
 * Reads the firmware, serial number, four colorant levels and a maintenance-box level over SNMP
 * for one model, storing each supply through Statistic.AddSupply. Counters come entirely from the
 * default engine. The capability flags are not overridden here, so they follow the base class.
 * Supplies are built with the parameterless constructor and their Type is assigned afterwards.
 * Only StatusRemain receives the reading, and Level is left untouched.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonET4750 : EpsonStatistics
    {
        public EpsonET4750(Monitor.Business.PrinterDevice printerDevice)
        {
            printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Joins vendor rows .1 and .3 with a single space. Both reads happen on every call,
            // and an exception from either one propagates to the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printer ).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printer ).ToString();
        }

        public override string GetSerialNumber()
        {
            string serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printer ).ToString();
            // The raw reply passes through the inherited ClearSerialNumber before it is returned.
            serial = ClearSerialNumber(serial);

            return serial;
        }


        public override void LoadCountersList()
        {
            new EpsonDefaultEngine(printer).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // Rows 1 to 4 of the Printer MIB description and level columns map to black, cyan,
            // magenta and yellow. Capacity is fixed at -2, and no part number is set.
            var black = new Supply();

            black.MaxCapacity = -2;
            black.Type = SupplyType.TonerCartridge;
            black.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer).ToString();
            black.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printer);
            black.ColorantValue = "Black";
            Statistic.AddSupply(printer, black);
            
            var cyan = new Supply();
            cyan.MaxCapacity = -2;
            cyan.Type = SupplyType.TonerCartridge;
            cyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printer).ToString();
            cyan.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printer);
            cyan.ColorantValue = "Cyan";
            Statistic.AddSupply(printer, cyan);
            var magenta = new Supply();
            magenta.MaxCapacity = -2;
            magenta.Type = SupplyType.TonerCartridge;
            magenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printer).ToString();
            magenta.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printer);
            magenta.ColorantValue = "Magenta";
            Statistic.AddSupply(printer, magenta);
            var yellow = new Supply();
            yellow.MaxCapacity = -2;
            yellow.Type = SupplyType.TonerCartridge;
            yellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printer).ToString();
            yellow.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printer);
            yellow.ColorantValue = "Yellow";
            Statistic.AddSupply(printer, yellow);
            var maintenanceKit = new Supply();

            maintenanceKit.MaxCapacity = -2;
            maintenanceKit.Type = SupplyType.MaintenanceBox;
            
            // Vendor row 5 holds the maintenance box's description, and its level is read from the
            // same row of the level column below.
            string serviceCodePath = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5";

            maintenanceKit.Description = SnmpHelper.GetResponse(serviceCodePath, printer).ToString();
            // Takes the trimmed text after the first "ge". For "Cartridge AB12", IndexOf returns
            // 7, Substring(9) gives " AB12", and Trim leaves "AB12". Without "ge", IndexOf returns
            // -1, so only the first character is dropped. Nothing catches an exception here, so a
            // failure leaves LoadSuppliesList before the box is added.
            maintenanceKit.PartNumber = maintenanceKit.Description.Substring(maintenanceKit.Description.IndexOf("ge")+2).Trim();

            maintenanceKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printer);
            maintenanceKit.ColorantValue = "NoApply";
            Statistic.AddSupply(printer, maintenanceKit);
        }
    }
}
