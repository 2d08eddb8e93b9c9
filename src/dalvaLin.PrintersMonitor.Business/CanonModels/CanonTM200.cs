/*
 * Reads one printer model through CanonStatistics using the device stored in the inherited
 * printerDevice field. The capability flags are fixed, with only IsColor true. Serial and firmware
 * are SNMP reads that return an empty string on any exception. Supplies are adjusted after
 * base.LoadSuppliesList has filled the list. The total-impressions counter is read directly from
 * OidGeneral after the base counters are loaded, not derived from them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonTM200 : CanonStatistics
    {
        public CanonTM200(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() => printerDevice.IsCopier = false;
        public override void GetIsDuplex() => printerDevice.IsDuplex = false;
        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsFax() => printerDevice.IsFax = false;
        public override void GetIsScan() => printerDevice.IsScan = false;
        public override string GetSerialNumber()
        {

            try
            {
                // Any exception here gives an empty serial number rather than stopping the read.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();

            }
            catch
            {
                return string.Empty;
            }
        }
        public override string GetFirmwareVersion()
        {

            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();

            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // The fixed MaxCapacity -2 is written into every supply, replacing the base value.
                supply.MaxCapacity = -2;

                if (supply.Type == SupplyType.MarkerSupply)
                {
                    supply.Type = SupplyType.InkCartridge;
                    // For a marker colorant containing "matte " in any case, all spaces are
                    // removed from the original text. For example, "Matte Black" becomes
                    // "MatteBlack" while keeping its capitals.
                    if (supply.ColorantValue.ToLower().Contains("matte "))
                    {
                        supply.ColorantValue = supply.ColorantValue.Replace(" ", "");
                    }
                }
                else
                {
                    if (supply.Type == SupplyType.WasteTonerReceptacle)
                    {
                        // Only waste receptacles are changed among non-marker supplies; every
                        // other type keeps its base colorant.
                        supply.ColorantValue = ColorCanonTonerType.NoApply.ToString();
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The total is a fresh integer read of the inherited OidGeneral. This read has no try,
            // so any exception it throws reaches the caller after the base counters are already
            // loaded.
            Counter totalCounter = new Counter(CounterType.Impressions_TotalImpressions)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };

            Statistic.AddCounter(printerDevice, totalCounter);
        }
    }
}
