/*
 * Reports a colour duplex printer model without copy, fax or scan capability. It relies on
 * EpsonDefaultEngineV2 for both supplies and counters, then enriches that output. After the engine
 * loads the supplies, each entry's list position is used as the row index into vendor-specific
 * tables for a serial number and, for ink array entries, a part number. The device serial number
 * falls back through three OIDs, and one extra counter is appended after the engine's counters.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonWFC5290 : EpsonStatistics
    {
        public EpsonWFC5290(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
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
            printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            new EpsonDefaultEngineV2(printerDevice).LoadCountersList();

            // Adds one commonCounter whose Total is a single vendor reading, with no colour split.
            var supplyMaintenanceBox = new Counter(CounterType.commonCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", printerDevice)
            };

            Statistic.AddCounter(printerDevice, supplyMaintenanceBox);
        }

        public override void LoadSuppliesList()
        {
            new EpsonDefaultEngineV2(printerDevice).LoadSuppliesList();

            // order starts at 1 and advances for every supply, so the list order must match the
            // vendor table rows; the third supply reads row .3.
            var order = 1;

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type.Equals(SupplyType.InkCartridgeArray))
                {
                    // Only ink array entries get a part number from the vendor table. Other
                    // entries keep the engine's value, which is still trimmed below.
                    supply.PartNumber = GetPartNumberSupplies(order);
                }

                // Every entry, whatever its type, gets a serial number from the same row.
                supply.SerialNumber = GetSerialNumberSupplies(order);
                supply.PartNumber = supply.PartNumber.TrimStart();
                order++;
            }
        }

        public override string GetSerialNumber()
        {
            // Tries the standard Printer MIB serial first, then two vendor-specific OIDs, and
            // returns the first non-empty one. The last reading is returned even when it is empty.
            var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();

            if (!string.IsNullOrEmpty(serialNumber))
            {
                return serialNumber;
            }

            serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();

            if (!string.IsNullOrEmpty(serialNumber))
            {
                return serialNumber;
            }

            serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.2", printerDevice).ToString();

            return serialNumber;
        }

        public override string GetFirmwareVersion()
        {
            return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.1.3.1.21.1.1.2.5", printerDevice)}";
        }

        /// <summary>
        /// Reverses the characters of the row's reading; for example, "ABC123" becomes "321CBA". An
        /// empty reading stays empty.
        /// </summary>
        private string GetSerialNumberSupplies(int index)
        {
            var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.9.1." + index.ToString(), printerDevice).ToString();
            var serialNumberArray = serialNumber.ToCharArray();
            serialNumber = string.Empty;

            for (var j = serialNumberArray.Length - 1; j >= 0; j--)
            {
                serialNumber += serialNumberArray[j];
            }

            return serialNumber;
        }

        /// <summary>
        /// Only descriptions containing "ink supply unit" yield a part number: everything up to the
        /// end of the first "unit" is cut and the rest is trimmed. For example, in "Ink Supply Unit
        /// XY12" the word "unit" is found at 11, 15 characters are removed and "XY12" is returned.
        /// Any other description returns an empty string.
        /// </summary>
        private string GetPartNumberSupplies(int index)
        {
            var startIndex           = 0;
            var firstValueToCompare  = "unit";
            var secondValueToCompare = "ink supply unit";

            var supplyDescription    = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1." + index.ToString(), printerDevice).ToString();

            if (supplyDescription.ToLower().Contains(secondValueToCompare))
            {
                var firstValueComparePosition = supplyDescription.ToLower().IndexOf(firstValueToCompare);
                return supplyDescription.Remove(startIndex, firstValueComparePosition + firstValueToCompare.Length).TrimStart().TrimEnd();
            }

            return string.Empty;
        }
    }
}
