/*
 * Describes a monochrome duplex model with fixed capability flags. Its serial and firmware are
 * read from the vendor subtree and fall back to an empty string on failure. Supplies start with
 * whatever the default engine loads, then add a black entry and an ink maintenance kit. Counters
 * come from the default engine and are then adjusted in place through printer.CountersList. The
 * black entry reads its capacity from the device instead of using -2.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonETM1180 : EpsonStatistics
    {
        public EpsonETM1180(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        /// Only IsDuplex is set to true, and the other flags are fixed to false.
        /// </summary>
        public override void GetIsCopier()
        {
            printer.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            printer.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printer.IsColor = false;
        }

        public override void GetIsFax()
        {
            printer.IsFax = false;
        }

        public override void GetIsScan()
        {
            printer.IsScan = false;
        }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printer).ToString();
            }
            catch
            {
                return string.Empty;
            }


        }

        public override string GetFirmwareVersion()
        {
           
            try
            {
                // The firmware value is vendor rows .1 and .3 joined by a space. If either read
                // throws, the whole result is an empty string rather than a partial value.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printer ).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printer ).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The default engine's supplies are loaded first, and the black and maintenance
            // entries below are added after them.
            new EpsonDefaultEngine(printer).LoadSuppliesList();

            Supply black = new(SupplyType.TonerCartridge);
            black.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer).ToString();
            black.StatusRemain = black.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printer);
            // Capacity comes from row 1 of the Printer MIB supplies max-capacity column, unlike
            // the maintenance kit's fixed -2.
            black.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printer);
            black.ColorantValue = "Black";
            Statistic.AddSupply( printer, black);


            // Vendor row 2 holds the maintenance kit's description and level.
            Supply maintenanceKit = new(SupplyType.InkMaintenanceKit);
            maintenanceKit.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.2", printer).ToString();
            maintenanceKit.StatusRemain = maintenanceKit.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printer);
            maintenanceKit.PartNumber = GetPartnumberFromDescription(maintenanceKit.Description);

            maintenanceKit.MaxCapacity = -2;
            maintenanceKit.ColorantValue = "NoApply";
          

            Statistic.AddSupply( printer, maintenanceKit);
        }

        public override void LoadCountersList()
        {
            new EpsonDefaultEngine(printer).LoadCountersList();

            // Retypes only the first counter of type Mono to MonoSheets, then returns at once. Any
            // later Mono counters keep their type, and if there is none the list is left
            // unchanged.
            foreach (Counter counter in printer.CountersList)
            {

                if (counter.Type == CounterType.Mono)
                {
                    counter.Type = CounterType.MonoSheets;
                    return;
                }
            }

            
        }

        /// <summary>
        /// Takes the trimmed word after the last space, so "Ink box AB12" gives "AB12". With no
        /// space, Remove(0,-1) throws, and a null description also throws; both return an empty
        /// string.
        /// </summary>
        private string GetPartnumberFromDescription(string description)
        {
            try
            {
                int index = description.LastIndexOf(" ");
                return description.Remove(0, index).Trim();
            }
            catch
            {
                return string.Empty;
            }
        }


    }
}
