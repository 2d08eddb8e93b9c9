/*
 * Describes another monochrome HP multifunction model with constant capability flags, a firmware
 * string from two HP-enterprise SNMP OIDs, and counters delegated to a default helper. Its supply
 * list is the base list post-processed by lowercased description matching, with part numbers taken
 * from each supply's own description text.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPE72535 : HPStatistics
    {
        public HPLaserJetMFPE72535(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Index 5 is read first and index 6 second, and the two values are joined with ¬
                // without labels; any exception gives an empty string.
                var aux = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice).ToString()).Remove(0, 2);
                var auxcode = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice).ToString()).Remove(0, 2);
                return $"{aux}¬{auxcode}";
            }
            catch { return string.Empty; }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supp in _printerDevice.SuppliesList)
            {
                // Only supplies still marked NoApply are touched: a description containing black,
                // negro or preto switches the colorant to the literal "black", otherwise it stays
                // NoApply.
                if (supp.ColorantValue.Equals(Colorant.NoApply.ToString()))
                {
                    if (supp.Description.ToLower().IndexOf("black") > -1 || supp.Description.ToLower().Contains("negro") || supp.Description.ToLower().Contains("preto"))
                    {
                        supp.ColorantValue = "black";
                    }
                    else
                    {
                        supp.ColorantValue = Colorant.NoApply.ToString();
                    }
                }

                if (supp.Description.ToLower().Contains("rodillos de trans"))
                {
                    supp.Type = SupplyType.TransferKit;
                }
                if (supp.Description.ToLower().Contains("kit de fusor"))
                {
                    supp.Type = SupplyType.FuserKit;
                }
                if (supp.Description.ToLower().Contains("unidad de recogida"))
                {
                    supp.Type = SupplyType.WasteToner;
                }
                // A description containing "rodillos de trans" also contains "rodillo", so the
                // TransferKit guard is what keeps it from being overwritten as PickupRoller. A
                // fuser or waste description that contains "rodillo" would still become
                // PickupRoller.
                if (supp.Description.ToLower().Contains("rodillo") && supp.Type != SupplyType.TransferKit)
                {
                    supp.Type = SupplyType.PickupRoller;
                }

                // Fuser kits keep whatever part number the base load gave them; all others take it
                // from GetPartNumberFromDescription.
                if (!supp.Description.ToLower().Contains("kit de fusor"))
                {
                    supp.PartNumber = GetPartNumberFromDescription(supp.Description);
                } 
            }
        }

        public override void LoadCountersList()
        {
            // All counters come from the default helper built on this device.
            HPStatisticsInterface counter = new HPDefaultModel(_printerDevice);
            counter.LoadCountersList();
        }
    }
}
