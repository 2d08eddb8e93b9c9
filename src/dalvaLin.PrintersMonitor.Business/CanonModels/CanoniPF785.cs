/*
 * Reads a device whose capability flags stay with the base class, with serial and firmware from
 * SNMP. Supplies come from the base loader and are relabelled by exact description, and a Total
 * counter scraped from a web page is added after the base counters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniPF785 : CanonStatistics
    {
        #region Attributes
        /// <summary>
        /// Page address built once in the constructor from the resolved IP and read by
        /// LoadCountersList.
        /// </summary>
        string _urlDeviceStatistics;
        #endregion

        #region Constructors
        public CanoniPF785(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlDeviceStatistics = $"http://{this.printerDevice.IpAddressResolved}/pages/_equpadm.htm";

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Methods
        /// <summary>
        /// Neither getter catches, so an SNMP failure reaches the caller.
        /// </summary>
        public override string GetSerialNumber() => SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();

        public override string GetFirmwareVersion() => SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.3.1.1.1.5.1", printerDevice).ToString();

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Every supply gets MaxCapacity -2 first. Ink colours are matched against the whole
            // lowercased description, so "CyanInkCartridge" matches but "Cyan Ink Cartridge" does
            // not. Waste uses Contains, so any description holding "waste" becomes WasteTank.
            // Unmatched supplies keep the base type and colorant.
            foreach (var supply in printerDevice.SuppliesList)
            {
                supply.MaxCapacity = -2;

                if (supply.Description.ToLower().Equals("cyaninkcartridge"))
                {
                    supply.ColorantValue = "Cyan";
                    supply.Type = SupplyType.Ink;
                }

                if (supply.Description.ToLower().Equals("magentainkcartridge"))
                {
                    supply.ColorantValue = "Magenta";
                    supply.Type = SupplyType.Ink;
                }

                if (supply.Description.ToLower().Equals("yellowinkcartridge"))
                {
                    supply.ColorantValue = "Yellow";
                    supply.Type = SupplyType.Ink;
                }

                if (supply.Description.ToLower().Equals("mattblackinkcartridge"))
                {
                    supply.ColorantValue = "MatteBlack";
                    supply.Type = SupplyType.Ink;
                }

                if (supply.Description.ToLower().Equals("blackinkcartridge"))
                {
                    supply.ColorantValue = "Black";
                    supply.Type = SupplyType.Ink;
                }

                if (supply.Description.ToLower().Contains("waste"))
                {
                    supply.ColorantValue = "NoApply";
                    supply.Type = SupplyType.WasteTank;
                }
            }
        }

        /// <summary>
        /// Base counters are loaded before the page, so the page Total is added alongside them. The
        /// debug line records the page address used.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web to loader Total counter. Url: {_urlDeviceStatistics}");
            var HtmlHelper = new HtmlHelper();

            var result = false;
            try
            {
                // A download exception is rethrown, leaving only the base counters in place.
                result = HtmlHelper.Download(_urlDeviceStatistics);
            }
            catch
            {
                throw;
            }

            if (result)
            {
                // When the page has a value after its last "total" label, that value is stored as
                // both Total and Mono. Otherwise the counter is still added without them.
                var counter = new Counter(CounterType.Total);

                if (HtmlHelper.GetValueAtRigthOfLastIndex("total"))
                {
                    counter.Total = HtmlHelper.ValueBuffer;
                    counter.Mono = counter.Total;
                }
                  
                Statistic.AddCounter(printerDevice, counter);
            }
        }
        #endregion
    }
}
