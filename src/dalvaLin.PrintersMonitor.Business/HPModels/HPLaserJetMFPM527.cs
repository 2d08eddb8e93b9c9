/*
 * Describes one mono multifunction model: copier, duplex and scan flags are set, fax and color are
 * not. Firmware is a labelled pair of SNMP values. Counters come from HPFutureSmartDefault and
 * then HPScan, in that order. Supplies from the base class are retyped, and part numbers are taken
 * from the last word of each description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPM527 : HPStatistics
    {
        public HPLaserJetMFPM527(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // Both values go through HexToString and drop their first two characters; a
                // failure in either returns an empty string. The revision comes from the .6.0 OID
                // and the date code from .5.0.
                var firmwareRevision = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice)).Remove(0, 2);

                var firmwareDatecode = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice)).Remove(0, 2);

                return $"FirmwareRevision:{firmwareRevision}¬FirmwareDataCode:{firmwareDatecode}";
            }
            catch
            {
                return string.Empty;
            }
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        public override void LoadCountersList()
        {
            var engine = new HPFutureSmartDefault(printerDevice);
            engine.LoadCountersList();

            var scan = new HPScan(printerDevice);
            scan.LoadCountersList();
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Every supply is processed, with no early break.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.UsagePage)
                {
                    // DrumUnit can still be overwritten by the description checks below.
                    supply.Type = SupplyType.DrumUnit;
                }

                try
                {
                    // The part number is the last word of the description. With no space,
                    // LastIndexOf gives -1, Substring throws, and the catch clears PartNumber.
                    var indexLastSpace = supply.Description.LastIndexOf(" ");
                    var lengthString = supply.Description.Length - indexLastSpace;
                    var partNumber = supply.Description.Substring(indexLastSpace, lengthString).Trim();
                    // A word of nine characters or fewer is kept unless it contains "none"; in
                    // that case the existing PartNumber is left as it was. A longer word clears
                    // it. For example, "Kit ABC123" gives "ABC123".
                    if (partNumber.Length <= 9)
                    {
                        if (!partNumber.ToLower().Contains("none"))
                        {
                            supply.PartNumber = partNumber;
                        }
                    }
                    else
                        supply.PartNumber = string.Empty;
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                // Both phrases are matched case-insensitively and override any earlier DrumUnit
                // type. The continue skips the second check once the type is set.
                if (supply.Description.ToLower().Contains("kit aliment"))
                {
                    supply.Type = SupplyType.WasteCollector;
                    continue;
                }

                if (supply.Description.ToLower().Contains("limpar cilindros"))
                {
                    supply.Type = SupplyType.WasteCollector;
                }
            }
        }
    }
}
