/*
 * Reads one Epson model's status over SNMP and records it on the printer device object passed to
 * the constructor. The capability methods set fixed flags. Serial number, firmware, supplies and
 * counters are queried through SnmpHelper and stored through Statistic. Counter loading first runs
 * EpsonDefaultEngine, then adjusts the list it produced and appends a Sheets total built from
 * vendor entries. The constructor must run first, because every other method reads or writes the
 * printer field.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    /// <summary>
    /// Status reader for a mono multifunction model. Supplies are read from row 1 plus vendor row
    /// 2.
    /// </summary>
    public class EpsonETM16680 : EpsonStatistics
    {
        public EpsonETM16680(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // Every later SNMP read and every flag assignment goes through this field, so it must
            // be set before any other member is called.
            printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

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
            printer.IsColor = false;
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
            // This read has no try/catch, unlike GetFirmwareVersion, so any exception from the
            // SNMP call reaches the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printer ).ToString();
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // The firmware string is two vendor values joined by one space. For example,
                // responses "A" and "B" give "A B".
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printer ).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printer ).ToString();
            }
            catch
            {
                // If either read throws, the result is empty rather than half a version string.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            Supply black = new(SupplyType.TonerCartridge);
            black.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer ).ToString();
            black.ColorantValue = "Black";
            black.MaxCapacity = -2;
            // Level and StatusRemain both hold the same raw value read from the device.
            black.Level = black.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printer );
            Statistic.AddSupply( printer, black);


            Supply maintenanceKit = new(SupplyType.InkMaintenanceKit);
            maintenanceKit.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.2", printer ).ToString();
            // If the description has no space, LastIndexOf returns -1 and the whole description is
            // used.
            maintenanceKit.PartNumber = maintenanceKit.Description.Substring(maintenanceKit.Description.LastIndexOf(" ") + 1).Trim();
            maintenanceKit.ColorantValue = "NoApply";
            maintenanceKit.MaxCapacity = -2;
            // The kit's level comes from the same vendor table as its description, read from a
            // different column.
            maintenanceKit.Level = maintenanceKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printer );
            Statistic.AddSupply( printer, maintenanceKit);
        }

        public override void LoadCountersList()
        {
            // The default counters are loaded first so that the EcoMono counter exists before the
            // loop relabels it.
            new EpsonDefaultEngine(printer).LoadCountersList();

            foreach (Counter counter in printer.CountersList)
            {

                if (counter.Type == CounterType.EcoMono)
                {
                    // Because this assignment changes the object's Type in place, the loop can
                    // stop right away without changing the list it is iterating over.
                    counter.Type = CounterType.MonoSheets;
                    // Only the first EcoMono counter becomes MonoSheets.
                    break;
                }
            }


            var counterTotal = new Counter(CounterType.Sheets);
            // The Sheets total adds the two vendor entries. For example, 1200 + 300 gives 1500.
            counterTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printer ) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printer );
            // Color is summed from the same two vendor entries as Total, reading a different
            // column.
            counterTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printer ) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printer );
            // Mono is derived as Total minus Color rather than read from the device.
            counterTotal.Mono = counterTotal.Total - counterTotal.Color;

            // The counter is added only after Total, Color and Mono are all set. For example, a
            // Total of 1500 and a Color of 200 give a Mono of 1300.
            Statistic.AddCounter( printer, counterTotal);
        }
    }
}
