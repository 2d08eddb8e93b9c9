/*
 * Reports statistics for one printer model, reusing the shared base class and an engine class for
 * most of the work. Capability flags are set to fixed values without querying the device. Firmware
 * text is assembled from thirteen SNMP entries. Supplies come from the base loader and then get a
 * colorant name taken from their description. Counters come from the engine plus three scan
 * counters read here. Every method reads or writes the printerDevice field, so the constructor
 * must run first.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxColorQube9303 : XeroxStatistics
    {
        /// <summary>
        /// Stores the device that every later SNMP call targets and logs which device is being
        /// read; no SNMP request is made here.
        /// </summary>
        public XeroxColorQube9303(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;


            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags below are fixed to true for this model rather than read from the
        /// device, so they are set even when the device does not answer.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        /// <summary>
        /// Reads thirteen consecutive rows (indices 2 to 14) of one SNMP column, replaces each ';'
        /// with ':' and joins the parts with '¬'; for example, parts "A;1" and "B" give "A:1¬B".
        /// Each part is a separate request, and the row range is fixed, so rows outside it are
        /// ignored.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.3", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.4", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.5", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.6", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.7", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.8", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.9", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.10", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.11", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.12", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.13", printerDevice).ToString().Replace(";", ":") + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.14", printerDevice).ToString().Replace(";", ":");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Only toner cartridges are relabelled; other supply types keep whatever colorant
                // the base loader set.
                if (supply.Type == SupplyType.TonerCartridge)
                {
                    // The checks are independent ifs on the lowercased description, so a later
                    // match wins: a description containing both "black" and "cyan" ends as "Cyan",
                    // and one containing none keeps the base value.
                    if (supply.Description.ToLower().Contains("black"))
                        supply.ColorantValue = "Black";
                    if (supply.Description.ToLower().Contains("cyan"))
                        supply.ColorantValue = "Cyan";
                    if (supply.Description.ToLower().Contains("magenta"))
                        supply.ColorantValue = "Magenta";
                    if (supply.Description.ToLower().Contains("yellow"))
                        supply.ColorantValue = "Yellow";
                }
            }
        }

        public override void LoadCountersList()
        {
            // The engine fills the main counters for the same device first; the three scan
            // counters below are then added with only Total set, each from row 1 of one table, at
            // OIDs ending .80, .81 and .82.
            var engine = new XeroxAltaLinkEngine(printerDevice);
            engine.LoadCountersList();

            var counter = new Counter(CounterType.ScannedImagesTotalA4);

            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.80", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.ScannedImagesTotalA3);

            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.81", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.ScannedImagesTotalOther);

            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.82", printerDevice);

            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
