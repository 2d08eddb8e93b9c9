/*
 * Reads an Epson L6170 over SNMP. Firmware version, serial number and the base counter list are
 * delegated to one EpsonDefaultEngine created in the constructor. Supplies are four ink cartridges
 * whose descriptions and levels come from rows 1 to 4 of the device tables. A maintenance box
 * follows, read from vendor row 5, with a part number cut from its description. Counters rename
 * the engine's first TotalColor counter and append a TotalPages counter that sums two vendor rows.
 * The capability flags are all set to true.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL6170 : EpsonStatistics
    {
        private readonly EpsonDefaultEngine _epsonDefaultEngine;

        #region Constructors

        public EpsonL6170(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // The engine is given the same PrinterDevice, so counters it loads land on the device
            // this class later edits.
            _epsonDefaultEngine = new Engines.EpsonDefaultEngine(this.printerDevice);
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Constructors

        #region Public Methods

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            return _epsonDefaultEngine.GetFirmwareVersion();
        }

        public override string GetSerialNumber()
        {
            return _epsonDefaultEngine.GetSerialNumber();
        }

        public override void LoadSuppliesList()
        {
            // The base description OID prefix gets the row number 1 to 4 appended; levels come
            // from the Printer MIB supplies level column at the same row.
            var oid = OidDescriptionInitial;
            var oidLevels = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            for (int i = 1; i <= 4; i++)
            {
                var supply = new Supply(SupplyType.Ink_Cartridge);
                supply.Description = SnmpHelper.GetResponse(oid + i.ToString(), printerDevice).ToString();
                // The colour is the first word of the description; a description with no space
                // is used whole.
                supply.ColorantValue = supply.Description.Split(' ')[0];
                // One request fills both Level and StatusRemain.
                supply.StatusRemain = supply.Level = SnmpHelper.GetResponseInt32(oidLevels + i.ToString(), printerDevice);
                supply.MaxCapacity = -2;
                Statistic.AddSupply(printerDevice, supply);
            }

            var waste = new Supply(SupplyType.Maintenance_Box);
            waste.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printerDevice).ToString();
            waste.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printerDevice);
            waste.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printerDevice);
            waste.MaxCapacity = -2;
            waste.ColorantValue = "NoApply";
            // The description is requested a second time to derive the part number.
            waste.PartNumber = GetPartNumber(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printerDevice).ToString());
            Statistic.AddSupply(printerDevice, waste);
        }

        public override void LoadCountersList()
        {
            _epsonDefaultEngine.LoadCountersList();
            // Only the first TotalColor counter is renamed, because of the break. Changing a
            // counter's Type does not alter the collection, so no copy is needed here.
            foreach (Counter item in printerDevice.CountersList)
            {
                if (item.Type == CounterType.TotalColor)
                {
                    item.Type = CounterType.TotalBlackAndColor;
                    break;
                }
            }

            var standardCounter = new Counter(CounterType.TotalPages);
            // Each figure sums rows .1 and .2, so totals of 800 and 200 with colour counts of 300
            // and 100 give 1000 total, 400 colour and 600 mono.
            standardCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);
            standardCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);
            standardCounter.Mono = standardCounter.Total - standardCounter.Color;
            Statistic.AddCounter(printerDevice, standardCounter);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Finds the first space at or after position 15, drops everything before it and removes
        /// all spaces. For example, "Maintenance Box ABC 12" has a space at 15, leaving "ABC12". A
        /// description of 15 characters or fewer, one with no such space, or a null description
        /// makes the call throw, and the catch then returns an empty string.
        /// </summary>
        private static string GetPartNumber(string description)
        {
            try
            {
                var index = description.IndexOf(" ", 15);
                return description.Remove(0, index).Replace(" ", string.Empty);
            }
            catch
            {
                return string.Empty;
            }
        }

        #endregion Private Methods
    }
}
