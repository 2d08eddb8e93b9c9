/*
 * Reads model-specific data for one HP device over SNMP and writes it onto the PrinterDevice held
 * in the base class. The capability flags are fixed values, not queried. The firmware string is
 * built from two SNMP strings. Counters are layered: the default HP loader runs first, this class
 * adds five of its own, and the duplex engine runs last. Supplies come from the base loader, after
 * which the first Part supply gets a part number parsed from a separate SNMP description.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetE50045 : HPStatistics
    {
        public HPLaserJetE50045(PrinterDevice printerDevice)
        {
            // The base field has to be set here because every SNMP read in this class passes
            // base.printerDevice.
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Each SNMP value goes through HexToString and loses its first two characters, and
                // the two results are joined with "¬". If a converted string is shorter than two
                // characters, Remove throws and the catch returns an empty string. The catch does
                // the same for any SNMP or conversion failure.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", base.printerDevice)).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", base.printerDevice)).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void GetIsColor()
        {
            // The capability flags are constants for this model, so none of these methods makes an
            // SNMP query.
            base.printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            base.printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            base.printerDevice.IsFax = false;
        }

        public override void GetIsCopier()
        {
            base.printerDevice.IsCopier = false;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            // The default loader runs before the additions below. The five counters here therefore
            // follow the default set, and the duplex engine's counters come after them.
            new HPDefaultModel(printerDevice).LoadCountersList();
            // Only Total is read from the device. Color and Mono are set to zero in each of the
            // five counters.
            var counter1 = new Counter(CounterType.CopiedTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", base.printerDevice),
                Color = 0,
                Mono = 0
            };

            Statistic.AddCounter(printerDevice, counter1);

            var counter2 = new Counter(CounterType.Print)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", base.printerDevice),
                Color = 0,
                Mono = 0
            };

            Statistic.AddCounter(printerDevice, counter2);

            var counter3 = new Counter(CounterType.FlatBed)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", base.printerDevice),
                Color = 0,
                Mono = 0
            };

            Statistic.AddCounter(printerDevice, counter3);

            var counter4 = new Counter(CounterType.ADF)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", base.printerDevice),
                Color = 0,
                Mono = 0
            };

            Statistic.AddCounter(printerDevice, counter4);

            var counter5 = new Counter(CounterType.DuplexSheets)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", base.printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(printerDevice, counter5);

            new HPDuplexEngine(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Only the first Part supply gets a part number. The break ends the loop, so any
                // later Part supply keeps whatever the base loader gave it.
                if (supply.Type == Monitor.Business.Supplies.SupplyType.Part)
                {
                    // The part number is parsed from its own SNMP read on a fixed OID, not from
                    // supply.Description.
                    supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.1");
                    break;
                }
            }
        }

        /// <summary>
        /// Takes the text from the last "hp" (case-insensitive) onward and then drops three more
        /// characters. If "hp" is absent, an empty string is returned.
        /// </summary>
        private string GetPartNumber(string oid)
        {
            string response = SnmpHelper.GetResponse(oid, base.printerDevice).ToString();
            // Lower-casing leaves character positions unchanged for ordinary text, so this index
            // is applied to the original response.
            int start = response.ToLower().LastIndexOf("hp");
            if (start < 0)
            {
                return string.Empty;
            }
            int tamanho = response.Length - start;
            var result = response.Substring(start, tamanho).Trim();

            if (result.ToLower().Contains("hp"))
            {
                // The substring begins at the matched "hp", so skipping three characters drops
                // those two letters and one more. For "Kit HP W9017MC", start is 4, result is "HP
                // W9017MC", and this returns "W9017MC".
                result = result.Substring(3);
            }
            return result;
        }
    }
}
