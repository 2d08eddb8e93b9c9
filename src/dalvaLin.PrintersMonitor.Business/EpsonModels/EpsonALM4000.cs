/*
 * Gathers model-specific printer data over SNMP on top of the shared base statistics class.
 * Firmware text is split into a ROM part and a firmware part, and the serial number is delegated
 * to a default engine. Supplies reuse the base list and are then adjusted by keywords in their
 * descriptions. Counters are built directly from four SNMP queries, and every method acts on the
 * PrinterDevice assigned in the constructor.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonALM4000 : EpsonStatistics
    {
        public EpsonALM4000(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }

        public override string GetFirmwareVersion()
        {
            var fw = SnmpHelper.GetResponse(".1.3.6.1.2.1.2.2.1.2.1", _printerDevice).ToString();

            // The model name is removed after lower-casing both strings, so it does not end up in
            // the ROM part whatever its case.
            fw = fw.ToLower().Replace(_printerDevice.Model.ToLower(), "");

            // If "firm" is missing, the whole text is taken as the ROM part.
            var index = fw.IndexOf("firm");
            if (index < 0)
            {
                index = fw.Length;
            }

            // For "x1.0 firm 2.3" the ROM part is "x1.0", trimmed, and the firmware part is "firm
            // 2.3", which keeps the "firm" text and is not trimmed; without "firm" the firmware
            // part is empty.
            string romVersion = fw.Substring(0, index).Trim();


            string firmwareVersion = fw.Substring(index, fw.Length - index);
            // The two parts are joined with "¬" rather than a space.
            return romVersion + "¬" + firmwareVersion;
        }

        public override string GetSerialNumber()
        {
            var engine = new EpsonDefaultEngine(_printerDevice);

            return engine.GetSerialNumber();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in _printerDevice.SuppliesList)
            {
                // Every supply from the base load gets MaxCapacity -2. Both keyword checks run, so
                // a description that matches "fuser"/"fusor" and also "maintenance"/"manute" ends
                // up as OtherSupply.
                supply.MaxCapacity = -2;

                if (supply.Description.ToLower().Contains("fuser") || supply.Description.ToLower().Contains("fusor"))
                {
                    supply.Type = SupplyType.UnitPrint;
                }

                if (supply.Description.ToLower().Contains("maintenance") || supply.Description.ToLower().Contains("manute"))
                {
                    supply.Type = SupplyType.OtherSupply;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Only Total is set: the ColorPages counter takes the value read from the inherited
            // OidGeneral.
            var globalCounter = new Counter(CounterType.ColorPages);
            globalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, globalCounter);

            var monoCounter = new Counter(CounterType.MachinePerformedJobs);

            monoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.5.1.1", _printerDevice);

            // Mono copies Total, so this job counter counts entirely as mono.
            monoCounter.Mono = monoCounter.Total;

            Statistic.AddCounter(_printerDevice, monoCounter);

            var copyCounter = new Counter(CounterType.DuplexPages);

            copyCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", _printerDevice);

            Statistic.AddCounter(_printerDevice, copyCounter);

            var printCounter = new Counter(CounterType.PrintPages);

            printCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", _printerDevice);

            Statistic.AddCounter(_printerDevice, printCounter);

        }
    }
}
