/*
 * Reads statistics for a monochrome HP model on top of HPStatistics. Capability methods set fixed
 * flags on PrinterDevice without querying it. Firmware is two hex-decoded SNMP values joined by
 * '¬'. Counters come from HPDefaultModel and HPDuplexEngine, followed by seven counters, each
 * taken from a single SNMP integer and registered with Statistic.AddCounter. LoadSuppliesList lets
 * the base class fill the supplies, then retags Cleaner entries as Toner with a part number read
 * over SNMP and tags maintenance kits as FuserKit.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM806 : HPStatistics
    {
        /// <summary>
        /// HP Device that are using Engine - AG - Flow
        /// </summary>
        /// <param name="printerDevice"></param>
        public HPLaserJetM806(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Each value passes through HexToString and loses its first two characters. Any
                // exception, including a result too short for Remove, yields an empty string; on
                // success the method returns "<revision>¬<datecode>".
                string firmwareRevision =
                  HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", PrinterDevice)).Remove(0, 2);
                string firmwareDatecode =
                    HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", PrinterDevice)).Remove(0, 2);

                return $"{firmwareRevision}¬{firmwareDatecode}";
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The flags are hard-coded: this model is reported as mono and duplex with no fax, copy or
        /// scan, whatever the device answers.
        /// </summary>
        public override void GetIsColor()
        {
            PrinterDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = false;
        }

        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = false;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            //All Marketing Complements that are FS3.8.1 or Up, FS4.x or Up, Flow-AG
            new HPDefaultModel(PrinterDevice).LoadCountersList();
            // Runs after HPDefaultModel; the counters below are then added one by one.
            new HPDuplexEngine(PrinterDevice).LoadCountersList();

            // Each counter sets only Total, from the matching
            // .1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.N.0 entry. Mono and Color are left as Counter
            // initialises them.
            var mediaA3Size = new Counter(CounterType.TotalMediaA3)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", PrinterDevice),
            };

            Statistic.AddCounter(PrinterDevice, mediaA3Size);

            var printTotal = new Counter(CounterType.PrintTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", PrinterDevice),
            };

            Statistic.AddCounter(PrinterDevice, printTotal);

            var copyTotal = new Counter(CounterType.CopyTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", PrinterDevice),
            };

            Statistic.AddCounter(PrinterDevice, copyTotal);

            var fullColor = new Counter(CounterType.FullColor)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", PrinterDevice),
            };

            Statistic.AddCounter(PrinterDevice, fullColor);

            var scanning = new Counter(CounterType.Scan)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", PrinterDevice),
            };

            Statistic.AddCounter(PrinterDevice, scanning);

            var mediaA4Size = new Counter(CounterType.TotalMediaA4)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", PrinterDevice),
            };

            Statistic.AddCounter(PrinterDevice, mediaA4Size);

            var duplexmode = new Counter(CounterType.Duplex_Mode)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", PrinterDevice),
            };

            Statistic.AddCounter(PrinterDevice, duplexmode);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in PrinterDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Cleaner)
                {
                    supply.Type = SupplyType.Toner;

                    // Reads the standard Printer MIB supply description for marker 1, supply 1,
                    // and keeps the last space-separated word. "Black Cartridge CF325X" yields
                    // "CF325X", while a trailing space would yield an empty string. There is no
                    // try here, so any exception leaves the method.
                    string[] partNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", PrinterDevice).ToString().Split(' ');

                    supply.PartNumber = partNumber[partNumber.Length - 1];

                }

                // This check runs after the Cleaner retagging and independently of it, using a
                // lowercased substring match.
                if (supply.Description.ToLower().Contains("kit de manuten"))
                {
                    supply.Type = SupplyType.FuserKit;
                }
            }
        }

    }
}
