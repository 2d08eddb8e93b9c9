/*
 * Reads statistics for one HP printer model by specialising HPStatistics. The constructor stores
 * the device that every later call reads. GetFirmwareVersion builds a labelled string from two
 * SNMP values. LoadSuppliesList lets the base class fill PrinterDevice.SuppliesList, then retags
 * entries and assigns part numbers in place. LoadCountersList hands all counter work to
 * HPFutureSmartDefault.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM605 : HPStatistics
    {
        /// <summary>
        /// HP Device that are using Engine - AG - Flow
        /// </summary>
        /// <param name="printerDevice"></param>
        public HPLaserJetM605(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }


        public override string GetFirmwareVersion()
        {
            try
            {
                // Each value passes through HexToString and loses its first two characters. A
                // result shorter than two characters makes Remove throw, and the catch turns that
                // into an empty string.
                var firmwareRevision =
                    HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", PrinterDevice)).Remove(0, 2);

                var firmwareDatecode =
                    HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", PrinterDevice)).Remove(0, 2);

                return $"FirmwareRevision:{firmwareRevision}¬FirmwareDataCode:{firmwareDatecode}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in PrinterDevice.SuppliesList)
            {
                try
                {
                    if (supply.Description.ToLower().Contains("kit de manut"))
                    {
                        supply.Type = SupplyType.FuserKit;
                    }

                    if (supply.Type == SupplyType.Cleaner)
                    {
                        supply.Type = SupplyType.Toner;
                    }

                    // The part number is the last space-separated word. For "Toner Preto CF281A",
                    // lastSpace is 11 and howMuch is 7, so the trimmed substring is "CF281A". With
                    // no space, lastSpace is -1, Substring throws and the catch clears PartNumber.
                    var lastSpace = supply.Description.LastIndexOf(" ");
                    var howMuch = supply.Description.Length - lastSpace;
                    var partnumber = supply.Description.Substring(lastSpace, howMuch).Trim();

                    // A word over nine characters clears PartNumber. A short word containing
                    // "none" leaves whatever value the base loader set.
                    if (partnumber.Length <= 9)
                    {
                        if (!partnumber.ToLower().Contains("none"))
                        {
                            supply.PartNumber = partnumber;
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

        public override void LoadCountersList()
        {
            //All Marketing Complements that are FS3.8.1 or Up, FS4.x or Up, Flow-AG
            new HPFutureSmartDefault(PrinterDevice).LoadCountersList();
        }
    }
}
