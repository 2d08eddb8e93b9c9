/*
 * Reads an Epson L6191 over SNMP. Supplies start from the base LoadSuppliesList, and all of them
 * are forced to MaxCapacity -2. A waste ink tray from vendor row 5 is then appended, with its part
 * number taken from the last word of its description. Counters keep the default engine's list
 * unchanged and append a TotalPages counter that sums two vendor rows. The serial number is read
 * directly from the Printer MIB, and the capability flags are all set to true.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL6191 : EpsonStatistics
    {
        #region Constructors

        public EpsonL6191(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Constructors

        #region Public Methods

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // This loop runs before the waste tray is added, which is why the tray sets its own -2
            // below.
            foreach (var item in printerDevice.SuppliesList)
            {
                item.MaxCapacity = -2;
            }

            var waste = new Supply(SupplyType.WasteInk_Tray);
            waste.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printerDevice).ToString();
            // One request fills both Level and StatusRemain.
            waste.Level = waste.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printerDevice);
            waste.MaxCapacity = -2;
            // The part number is the text after the last space, so "Waste Tray X9" gives "X9";
            // with no space, LastIndexOf returns -1 and the whole description is used.
            waste.PartNumber = waste.Description.Substring(waste.Description.LastIndexOf(' ') + 1);

            Statistic.AddSupply(printerDevice, waste);
        }

        public override void LoadCountersList()
        {
            // The engine's counters are kept without adjustment, and the new TotalPages counter is
            // added alongside them.
            var engine = new EpsonDefaultEngine(printerDevice);
            engine.LoadCountersList();
            var standardCounter = new Counter(CounterType.TotalPages);
            // Rows .1 and .2 are summed for both total and colour, and mono is their difference.
            standardCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);
            standardCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);
            standardCounter.Mono = standardCounter.Total - standardCounter.Color;
            Statistic.AddCounter(printerDevice, standardCounter);
        }

        public override string GetSerialNumber()
        {
            // No fallback is used here: the Printer MIB serial at row 1 is returned as the device
            // reports it.
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
        }

        #endregion Public Methods
    }
}
