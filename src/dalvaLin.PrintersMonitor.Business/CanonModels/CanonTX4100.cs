/*
 * Reads one printer model through CanonStatistics on the shared printerDevice field. It sets fixed
 * capability flags with only IsColor true and does not override GetSerialNumber, so the inherited
 * serial lookup applies. Firmware is an SNMP read that returns an empty string on error. Supplies
 * from the base loader get MaxCapacity -2, a colorant picked from keywords in their description,
 * and marker supplies become ink cartridges. Counters come from the base loader plus a total read
 * directly from OidGeneral.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonTX4100 : CanonStatistics
    {
        public CanonTX4100(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Capabilities

        public override void GetIsCopier() => printerDevice.IsCopier = false;

        public override void GetIsDuplex() => printerDevice.IsDuplex = false;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsScan() => printerDevice.IsScan = false;

        // Device data
        public override string GetFirmwareVersion()
        {

            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();

            }
            catch
            {
                // Any exception from the firmware read yields an empty string.
                return string.Empty;
            }
        }

        // Counters and Supplies
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // The fixed MaxCapacity -2 overwrites the base value for every supply.
                supply.MaxCapacity = -2;
                // The description is lower-cased once so that every keyword test below is
                // case-insensitive.
                string supplyDescription = supply.Description.ToLower();

                // The branches are tested in order, and only the first match sets the colorant.
                // "Matte Black Ink" skips this branch and lands in the next one as MatteBlack. A
                // text such as "Cyan / Black" becomes Black, because black is tested before cyan.
                if (supplyDescription.Contains("black") && !supplyDescription.Contains("matte"))
                {
                    supply.ColorantValue = ColorCanonTonerType.Black.ToString();
                }
                else if (supplyDescription.Contains("black") && supplyDescription.Contains("matte"))
                {
                    supply.ColorantValue = ColorCanonTonerType.MatteBlack.ToString();
                }
                else if (supplyDescription.Contains("cyan"))
                {
                    supply.ColorantValue = ColorCanonTonerType.Cyan.ToString();
                }
                else if (supplyDescription.Contains("magenta"))
                {
                    supply.ColorantValue = ColorCanonTonerType.Magenta.ToString();
                }
                else if (supplyDescription.Contains("yellow"))
                {
                    supply.ColorantValue = ColorCanonTonerType.Yellow.ToString();
                }
                else if (supplyDescription.Contains("waste") || supplyDescription.Contains("apply"))
                {
                    supply.ColorantValue = ColorCanonTonerType.NoApply.ToString();
                }

                // The retyping is independent of the colorant chain, so it applies to every marker
                // supply.
                if (supply.Type == SupplyType.MarkerSupply)
                {
                    supply.Type = SupplyType.InkCartridge;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The total comes from a fresh OidGeneral read, added after the base counters, and is
            // not derived from them.
            Counter totalCounter = new Counter(CounterType.Impressions_TotalImpressions)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };

            Statistic.AddCounter(printerDevice, totalCounter);
        }
    }
}
