/*
 * Reads this model's supplies over SNMP. The constructor binds the device and logs it.
 * LoadSuppliesList then builds one maintenance entry and one black ink entry and passes each to
 * Statistic.AddSupply. The maintenance part number is the last word of its SNMP description, cut
 * out by GetPartnumberFromDescription.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonETM3180 : EpsonStatistics
    {
        public EpsonETM3180(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            #region Maintenance Cartridge

            // Level copies StatusRemain, so both carry the same remaining value. MaxCapacity is
            // fixed at -2 instead of being read from the device.
            var maintenance = new Supply(SupplyType.mantenanceUnit);
            maintenance.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.2", printerDevice).ToString();
            maintenance.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice);
            maintenance.ColorantValue = @"NoApply";
            maintenance.MaxCapacity = -2;
            maintenance.Level = maintenance.StatusRemain;
            maintenance.PartNumber = GetPartnumberFromDescription(maintenance.Description);
            Statistic.AddSupply(printerDevice, maintenance);
            #endregion Maintenance Cartridge
            #region Ink Cartridge

            var ink = new Supply(SupplyType.ink_cartridge);
            ink.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            ink.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
            ink.ColorantValue = "Black";
            // Unlike the maintenance entry, the ink capacity is read from the device, from the
            // same row as the ink's description and remaining value.
            ink.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
            ink.Level = ink.StatusRemain;
            Statistic.AddSupply(printerDevice, ink);

            #endregion Ink Cartridge
        }
        /// <summary>
        /// Keeps the text after the last space: "Unit X1" leaves " X1", which is trimmed to "X1".
        /// With no space, LastIndexOf returns -1 and Remove throws, and a null description throws
        /// too; the catch turns either case into an empty string. A trailing space leaves nothing,
        /// so "Unit X1 " yields an empty string.
        /// </summary>
        string GetPartnumberFromDescription(string description)
        {
            try
            {
                var afterIndex = description.LastIndexOf(" ");
                return description.Remove(0, afterIndex).TrimStart().TrimEnd();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
