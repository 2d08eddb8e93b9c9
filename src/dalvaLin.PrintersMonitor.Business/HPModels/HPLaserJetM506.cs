/*
 * Describes an HP model whose counters all come from the HPFutureSmartDefault loader, while this
 * class only reads firmware and reworks supplies. The constructor stores the device that every
 * override uses. GetFirmwareVersion joins two decoded SNMP strings under fixed labels.
 * LoadSuppliesList post-processes what the base class loads, taking each supply's part number from
 * the last word of its description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM506 : HPStatistics
    {
        public HPLaserJetM506(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Obtains firmware revision and firmware date code.
        /// </summary>
        /// <returns><20200821121-308.36.3></returns>
        public override string GetFirmwareVersion()
        {
            try
            {
                // The .6.0 OID is labelled as the revision and .5.0 as the date code. A failure in
                // either read, in decoding or in Remove(0, 2) makes the method return an empty
                // string.
                var firmwareVersion = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice)).Remove(0, 2);
                var firmwareDate = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice)).Remove(0, 2);
                return "FirmwareRevision:" + firmwareVersion + "¬" + "FirmwareDataCode:" + firmwareDate;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the value of counters
        /// </summary>
        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(printerDevice).LoadCountersList();
        }

        /// <summary>
        /// Fetch all the supplies and obtain details like
        /// Supply type (Black, Cyan, Magenta...)
        /// Current status (Level, Maximun capacity)
        /// Identification properties (Description, Part number, Serial number)
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base call fills SuppliesList first; the loop then only adjusts the type and part
            // number of those entries.
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                try
                {
                    if (supply.Type == SupplyType.Cartridge)
                    {
                        supply.Type = SupplyType.TonerCartridge;
                    }

                    // The part number is the last space-separated word. For "Black Cartridge HP
                    // CF287A" LastIndexOf gives 18, Substring(18, 7) is " CF287A" and Trim leaves
                    // "CF287A". With no space at all, indexOf is -1, Substring throws and the
                    // catch clears PartNumber.
                    var indexOf = supply.Description.LastIndexOf(" ");
                    var initLength = supply.Description.Length - indexOf;
                    var partNumber = supply.Description.Substring(indexOf, initLength).Trim();

                    // A word of up to nine characters is kept unless it contains "none", in which
                    // case whatever PartNumber already held is left unchanged; a longer word
                    // clears PartNumber.
                    if (partNumber.Length <= 9)
                    {
                        if (!partNumber.ToLower().Contains("none"))
                        {
                            supply.PartNumber = partNumber;
                        }
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }
            }
        }
    }
}
