/*
 * Adapts the shared Lexmark statistics reader to one monochrome model. The capability getters set
 * fixed flags instead of querying the device. The firmware version is built from two parallel SNMP
 * columns, and the supplies the base reader loads are then retyped by Portuguese description.
 * Counters are left to the base loader. The constructor only stores the device and logs it, so
 * every other member works on that stored printerDevice.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkM5155 : LexmarkStatistics
    {
        public LexmarkM5155(PrinterDevice printerDevice)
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
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        public override string GetFirmwareVersion()
        {
            // Each index is appended to both prefixes, so index 3 reads s1 + "3" and s2 + "3", and
            // the two values are joined as "a b".
            string s1 = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string s2 = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";

            string retVal = string.Empty;

            try
            {
                // The first pair has no leading separator and each later pair starts with "¬", so
                // ten pairs give nine separators. A null response becomes an empty piece through
                // ?., so a pair can be a lone space.
                retVal = SnmpHelper.GetResponse(s1 + (1).ToString(), printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(s2 + (1).ToString(), printerDevice)?.ToString();
                // Same layout as other models, but with indices 1 through 10, so ten "¬"-separated
                // pairs are returned.
                for (int i = 2; i <= 10; i++)
                {
                    retVal += "¬" + SnmpHelper.GetResponse(s1 + (i).ToString(), printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(s2 + (i).ToString(), printerDevice)?.ToString();
                }

                return retVal;
            }
            catch
            {
                // Pairs already read are discarded, so a failure partway through gives an empty
                // string, not a partial version.
                return string.Empty;
            }

        }
        public override void LoadSuppliesList()
        {
            // The loop changes entries of the list the base call leaves in
            // printerDevice.SuppliesList, in place. It adds and removes nothing.
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                if (item.Type == SupplyType.Toner)
                {
                    // Only toner entries get a colorant. Other entries keep whatever the base
                    // loader set.
                    item.ColorantValue = "Black";
                }
                // Descriptions are matched in lowercase Portuguese. One entry can match both
                // checks; the later check wins.
                if (item.Description.ToLower().Contains("kit manute"))
                {
                    item.Type = SupplyType.ContainerFully;
                }
                if (item.Description.ToLower().Contains("kit do rolo"))
                {
                    item.Type = SupplyType.Intermediatetransfermodule;
                }
            }
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
    }
}
