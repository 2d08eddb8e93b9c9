/*
 * Supplies the capability flags, firmware string, counters and supply list for one device model.
 * The capability flags are set to true without querying the device. Counters add LexmarkScan
 * results to the base reading. Supplies are loaded by LexmarkGetPrivateSupplies and then retyped
 * from their descriptions.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXC4140 : LexmarkStatistics
    {
        public LexmarkXC4140(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability override sets its flag unconditionally.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            string versions = "";
            string OIDAux = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string OIDAux2 = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
            try
            {
                // Eleven indexes are read from two parallel OID columns. Each pair is joined by a
                // space and ends with '¬', giving for example "A B¬C D¬". Any exception discards
                // the partial string and returns empty.
                for (int i = 1; i <= 11; i++)
                {
                    versions += SnmpHelper.GetResponse(OIDAux + i, printerDevice) + " " + SnmpHelper.GetResponse(OIDAux2 + i, printerDevice) + "¬";
                }
                return versions;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // Base counters are loaded first, then LexmarkScan adds scan counters for the same
            // device.
            base.LoadCountersList();
            new LexmarkScan(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            new LexmarkGetPrivateSupplies(printerDevice).LoadSuppliesList();


            foreach (Supply su in printerDevice.SuppliesList)
            {
                // Matching is done on lowercased descriptions. The transfer check runs second, so
                // a description that matches both ends as TransferUnit.
                if (su.Description.ToLower().Contains("imaging unit") || su.Description.ToLower().Contains("imaging kit"))
                {
                    su.Type = SupplyType.ImagingUnit;
                }
                if (su.Description.ToLower().Contains("transfer module"))
                {
                    su.Type = SupplyType.TransferUnit;
                }
            }
        }
    }
}
