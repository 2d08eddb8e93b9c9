/*
 * Describes a monochrome, duplex-only model with fixed capability flags. Its firmware string is
 * reshaped from the base class's value, and its serial comes from the standard Printer MIB general
 * table. Supplies are one black colorant plus an ink maintenance kit at vendor row 2, and counters
 * are delegated wholly to EpsonDefaultEngineV2. GetFirmwareVersion and GetSerialNumber return an
 * empty string on any exception, while LoadSuppliesList has no such guard.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonETM1170 : EpsonStatistics
    {
        public EpsonETM1170(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        /// All the flags are fixed, and only IsDuplex is true.
        /// </summary>
        public override void GetIsCopier()
        {
            printer.IsCopier = false ;
        }

        public override void GetIsFax()
        {
            printer.IsFax = false;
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
            printer.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {

                string versionDecoded = base.GetFirmwareVersion();

                string manufactureDate = versionDecoded.Remove(versionDecoded.LastIndexOf('.'));

                string manufactureYear = manufactureDate.Substring(manufactureDate.LastIndexOf('.') + 1);
                string manufactureWeek = manufactureDate.Remove(manufactureDate.LastIndexOf('.'));
                
                return manufactureYear + " " + manufactureWeek;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printer).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            Supply black = new(SupplyType.TonerCartridge);
            black.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer).ToString();
            black.MaxCapacity = -2;
            black.Level = black.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printer);
            black.ColorantValue = "Black";

            

            Statistic.AddSupply( printer, black);

            Supply maintenanceKit = new(SupplyType.InkMaintenanceKit);
            maintenanceKit.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.2", printer).ToString();
            maintenanceKit.MaxCapacity = -2;

      

            // The part number is whatever follows the last space. With no space, LastIndexOf gives
            // -1, so Substring(0) returns the whole description. A null description throws out of
            // this method.
            maintenanceKit.PartNumber = maintenanceKit.Description.Substring(maintenanceKit.Description.LastIndexOf(' ') + 1);
            maintenanceKit.Level = maintenanceKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printer);
            maintenanceKit.ColorantValue = "NoApply";

          
            Statistic.AddSupply( printer, maintenanceKit);

        }

        public override void LoadCountersList()
        {
            // The V2 engine supplies all the counters, and nothing is added here.
            new EpsonDefaultEngineV2(printer).LoadCountersList();
        }
    }
}
